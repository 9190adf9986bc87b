/*
 * Abstract base for exceptions that carry a Subject string, with a null subject stored as empty,
 * and a Name() that each subclass supplies.
 */
using System;

namespace MessageCenter {
    [Serializable]
    internal abstract class AbstractSubjectException : Exception {
        public readonly string Subject;

        public abstract string Name();

        protected AbstractSubjectException(string subject, string message) : base(message) {
            Subject = subject ?? "";
        }

        protected AbstractSubjectException(string subject) {
            Subject = subject ?? "";
        }
    }
}
