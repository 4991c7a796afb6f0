/*
 * Delegate type for handlers that receive a list of result strings.
 */
using System.Collections.Generic;
namespace CommonLogic {
    public delegate void ISRResultEventHandler(List<string> ISRReturn);
}
