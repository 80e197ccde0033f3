using System;

namespace SelvaVex
{
    /// <summary>
    /// Base class of the components that report errors: keeps the last error and passes each one to a handler.
    /// </summary>
    /// <typeparam name="T">Enumeration of the error types.</typeparam>
    public abstract class ErrorReporter<T>
    {
        #region Fields

        private Action<ErrorInfo<T>, object> errorHandler;

        #endregion

        #region Properties

        /// <summary>
        /// Whether an error has been reported.
        /// </summary>
        public bool HasError => LastError != null;

        /// <summary>
        /// The last reported error, or null.
        /// </summary>
        public ErrorInfo<T> LastError { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the handler called with each reported error and the state object of the failed operation.
        /// </summary>
        /// <param name="handler">Error handler, or null to remove it.</param>
        public void SetErrorHandler(Action<ErrorInfo<T>, object> handler)
        {
            errorHandler = handler;
        }

        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="type">Type of the error.</param>
        /// <param name="description">Human readable description.</param>
        /// <param name="exception">(Optional) Exception that caused the error.</param>
        protected void TriggerError(T type, string description, Exception exception = null)
        {
            TriggerError(new ErrorInfo<T>(type, description, exception), null);
        }

        /// <summary>
        /// Reports an error: records it as <see cref="LastError"/>, prints it through <see cref="Globals.Print"/>
        /// and passes it with <paramref name="state"/> to the error handler.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="state">State object of the failed operation.</param>
        protected void TriggerError(ErrorInfo<T> error, object state)
        {
            LastError = error;
            Globals.Print?.Invoke(error.ErrorType + ": " + error.Description);
            errorHandler?.Invoke(error, state);
        }

        #endregion
    }
}
