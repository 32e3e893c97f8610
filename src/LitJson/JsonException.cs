/*
 * Defines the exception type for JSON errors, derived from ApplicationException. The public
 * constructors take a custom message and an optional inner exception. The internal ones build
 * fixed wording from a bad parser token or a bad character code.
 */
using System;

namespace LitJson {
    public class JsonException : ApplicationException {
        public JsonException() : base() {}

        /// <summary>
        /// The token is formatted with its string form, giving "Invalid token '&lt;token&gt;' in
        /// input string".
        /// </summary>
        internal JsonException(ParserToken token) : 
            base (String.Format (
                    "Invalid token '{0}' in input string", token))
        { }

        internal JsonException(ParserToken token,
                               Exception inner_exception)
            : base (String.Format (
                        "Invalid token '{0}' in input string", token),
                    inner_exception)
        { }

        /// <summary>
        /// The int is cast to char before formatting, so c = 65 yields "Invalid character 'A' in
        /// input string".
        /// </summary>
        internal JsonException(int c) :
            base (String.Format (
                    "Invalid character '{0}' in input string", (char) c))
        { }


        /// <summary>
        /// This matches the character constructor above but keeps the causing exception as
        /// InnerException.
        /// </summary>
        internal JsonException(int c, Exception inner_exception) :
            base (String.Format (
                    "Invalid character '{0}' in input string", (char) c),
                inner_exception)
        { }

        public JsonException(string message) : base(message) {}


        public JsonException (string message, Exception inner_exception) :
            base (message, inner_exception)
        { }
    }
}
