namespace Common
{
    /// <summary>
    /// The work a ThreadWork runs, given the arguments it was built with.
    /// </summary>
    public delegate void ThreadProcess(params object[] threadProcessArgs);
}
