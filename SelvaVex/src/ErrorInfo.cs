using System;

namespace SelvaVex
{
    /// <summary>
    /// Describes one error reported by a SelvaVex component.
    /// </summary>
    /// <typeparam name="T">Enumeration of the error types.</typeparam>
    public class ErrorInfo<T>
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorInfo{T}"/> class.
        /// </summary>
        /// <param name="errorType">Type of the error.</param>
        /// <param name="description">(Optional) Human readable description.</param>
        /// <param name="exception">(Optional) Exception that caused the error.</param>
        public ErrorInfo(T errorType, string description = null, Exception exception = null)
        {
            ErrorType = errorType;
            Description = description;
            Exception = exception;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Type of the error.
        /// </summary>
        public T ErrorType { get; }

        /// <summary>
        /// Human readable description, or null.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Exception that caused the error, or null.
        /// </summary>
        public Exception Exception { get; }

        #endregion
    }
}
