/*
 * Exception for recognizer errors. The message-taking constructors prefix the text with
 * "ISREngineException:", so a message reads like "ISREngineException:QISRSessionBegin Fail
 * ErrorCode[5]".
 */
using System;

namespace ISREngine
{
    /// <summary>
    /// Voice Recognition Custom Exception
    /// </summary>
    public class ISREngineException : Exception
    {
        public ISREngineException()
            : base()
        {
        }

        public ISREngineException(String message)
            : base("ISREngineException:" + message)
        {
        }
        public ISREngineException(String message, Exception inner)
            : base("ISREngineException:" + message, inner)
        {
        }
    }
}
