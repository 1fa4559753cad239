/*
 * Internal exception type signalling a failed operation, with an optional wrapped cause.
 */
namespace App.Rtf
{
  internal class OperationFailedException : System.Exception
  {
    public OperationFailedException(string message) : base(message)
    {
    }

    /// <summary>
    /// The cause stays reachable through InnerException for callers that catch this exception.
    /// </summary>
    public OperationFailedException(string message, System.Exception innerException) : base(message, innerException)
    {
    }
  }
}
