using System;

namespace SelvaVex
{
    /// <summary>
    /// Result of an operation: either a value or an error.
    /// </summary>
    /// <typeparam name="TValue">Type of the value.</typeparam>
    /// <typeparam name="TError">Enumeration of the error types.</typeparam>
    public class OperationResult<TValue, TError>
    {
        #region Construction

        /// <summary>
        /// Initializes a successful result.
        /// </summary>
        /// <param name="value">Value of the operation.</param>
        public OperationResult(TValue value)
        {
            Value = value;
        }

        /// <summary>
        /// Initializes a failed result.
        /// </summary>
        /// <param name="errorType">Type of the error.</param>
        /// <param name="description">(Optional) Human readable description.</param>
        /// <param name="exception">(Optional) Exception that caused the error.</param>
        public OperationResult(TError errorType, string description = null, Exception exception = null)
            : this(new ErrorInfo<TError>(errorType, description, exception))
        { }

        /// <summary>
        /// Initializes a failed result.
        /// </summary>
        /// <param name="error">The error.</param>
        public OperationResult(ErrorInfo<TError> error)
        {
            Error = error;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Value of the operation; default when it failed.
        /// </summary>
        public TValue Value { get; }

        /// <summary>
        /// The error, or null when the operation succeeded.
        /// </summary>
        public ErrorInfo<TError> Error { get; }

        /// <summary>
        /// Whether the operation failed.
        /// </summary>
        public bool HasError => Error != null;

        #endregion

        #region Methods

        /// <summary>
        /// Copies the error of this result into a result of another value type.
        /// </summary>
        /// <typeparam name="TOther">Value type of the new result.</typeparam>
        /// <returns>A failed result carrying the same error.</returns>
        public OperationResult<TOther, TError> ToErrorResult<TOther>()
        {
            return new OperationResult<TOther, TError>(Error);
        }

        #endregion
    }
}
