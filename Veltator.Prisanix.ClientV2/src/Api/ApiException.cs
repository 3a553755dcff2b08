namespace Veltator.Prisanix.ClientV2.Api
{
    /// <summary>
    /// Thrown by the client when the server answers with a status other than success; the message
    /// carries the status and the body of the answer.
    /// </summary>
    public class ApiException : System.Exception
    {
        public int StatusCode { get; private set; }

        public string Response { get; private set; }

        public ApiException(string message, int statusCode, string response, System.Exception innerException = null)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + response, innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }
}
