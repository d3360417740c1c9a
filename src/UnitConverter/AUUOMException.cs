/*
 * Pairs an exception message with a severity level. The parameterless constructor sets the level
 * to Ok, the other two take it from the caller, and the setter lets it change after construction.
 */
using System;

namespace BelneLia.AUUnitConverter
{
    public class AUUOMException : ApplicationException
    {
        private ATEseverity m_severity;

        public AUUOMException()
        {
            m_severity = ATEseverity.Ok;
        }

        public AUUOMException(String message, ATEseverity level) :
                base(message)
        {
            m_severity = level;
        }

        public AUUOMException(String message, System.Exception inner, ATEseverity level) :
                base(message, inner)
        {
            m_severity = level;
        }

        /// <summary>
        /// Ok is the first member, so it is the enum's zero value.
        /// </summary>
        public enum ATEseverity
        {
            Ok,
            Info,
            Warning,
            Severe,
            Critical
        }

        public ATEseverity Severity
        {
            get { return m_severity; }
            set { m_severity = value; }
        }
    }
}
