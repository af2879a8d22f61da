/*
 * Data shapes for service calls. BaseResponse carries a success flag, optional messages and an
 * HTTP status code. RequestTokenResponse receives a token reply through its Newtonsoft JSON
 * property names.
 */
using System;
using System.Net;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class BaseResponse
    {
        public bool Success { get; set; }

        public string ErrorMessage { get;  set; }

        public string SuccessMessage { get; set; }

        public HttpStatusCode code { get; set; }

        public BaseResponse(bool success, string errorMessage)
        {
            Success = success;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Sets ErrorMessage to an empty string rather than null.
        /// </summary>
        public BaseResponse(bool success) : this(success, string.Empty)
        {

        }
    }

    /// <summary>
    /// Request token response.
    /// </summary>
    public class RequestTokenResponse
    {
        /// <summary>
        /// The setters are protected, but JsonProperty lets Json.NET still fill them during
        /// deserialization.
        /// </summary>
        [JsonProperty("access_token")]
        public string Token { get; protected set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; protected set; }

        [JsonProperty("token_type")]
        public string TokenType { get; protected set; }

        /// <summary>
        /// Maps the JSON key ".expires", leading dot included, and Json.NET parses its value into a
        /// DateTime.
        /// </summary>
        [JsonProperty(".expires")]
        public DateTime ExpireDate { get; protected set; }

        [JsonProperty("username")]
        public string Username { get; protected set; }
    }
}
