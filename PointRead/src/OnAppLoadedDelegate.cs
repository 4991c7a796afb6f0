/*
 * Parameterless callback; Program uses it to post the started message.
 */
namespace PointRead
{
	public delegate void OnAppLoadedDelegate();
}
