/*
 * Defines the exceptions for layout errors: a common base, a parse error that records where the
 * XML reader stood and the reader's base URI, and a write error. Both message helpers return the
 * given text unchanged.
 */
using System;
using System.Xml;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Layouts
{
    public class LayoutException : AlreRoException
    {
        /// <summary>
        /// Protected, so only derived types can create this exception without an inner exception.
        /// </summary>
        protected LayoutException(string message) : base(message)
        { }

        public LayoutException(string message, Exception inner) : base(message, inner)
        { }
    }

    public class ParseLayoutException : LayoutException
    {
        private int mLineNumber;
        private int mLinePosition;
        private string mFilename;

        public ParseLayoutException(string message, XmlReader reader) : base(FormMessage(reader, message))
        {
            // Only an XmlTextReader reports a line and position; for other readers both fields
            // stay 0.
            if (reader is XmlTextReader)
            {
                mLineNumber = (reader as XmlTextReader).LineNumber;
                mLinePosition = (reader as XmlTextReader).LinePosition;
            }

            // The reader must not be null, because BaseURI is read without a check.
            mFilename = reader.BaseURI;
        }

        public ParseLayoutException(string message, Exception inner, XmlReader reader) : base(FormMessage(reader, message), inner)
        {
            if (reader is XmlTextReader)
            {
                mLineNumber = (reader as XmlTextReader).LineNumber;
                mLinePosition = (reader as XmlTextReader).LinePosition;
            }

            mFilename = reader.BaseURI;
        }

        /// <summary>
        /// Returns the message as given; the reader is not used.
        /// </summary>
        private static string FormMessage(XmlReader reader, string message)
        {
            return message;
        }
    }

    public class WriteLayoutException : LayoutException
    {
        public WriteLayoutException(string message) : base(FormMessage(message))
        { }

        public WriteLayoutException(string message, Exception inner) : base(FormMessage(message), inner)
        { }

        /// <summary>
        /// Returns the message unchanged.
        /// </summary>
        private static string FormMessage(string message)
        {
            return message;
        }
    }
}
