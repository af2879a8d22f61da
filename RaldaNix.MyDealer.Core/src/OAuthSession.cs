namespace RaldaNix.MyDealer.Core
{
	using System;

	using Helpers;

	/// <summary>
	///		OAuth session class.
	/// </summary>
	public class OAuthSession
	{
		/// <summary>
		/// Gets the OAuth access token.
		/// </summary>
		/// <value>
		/// The access token.
		/// </value>
		public string AccessToken
		{
			get => Settings.Token;
            protected set => Settings.Token = value;
		}

		/// <summary>
		///		Gets the OAuth refresh token.
		/// </summary>
		/// <value>
		/// The refresh token.
		/// </value>
		public string RefreshToken
		{
			get => Settings.RefreshToken;
		    protected set => Settings.RefreshToken = value;
		}

		/// <summary>
		///		Gets the OAuth expire date.
		/// </summary>
		/// <value>
		///		The expire date.
		/// </value>
		public long ExpireDate
		{
			get => Settings.TokenExpireTime;
            protected set => Settings.TokenExpireTime = value;
		}

		/// <summary>
		///		Gets the OAuth token type.
		/// </summary>
		/// <value>
		///		The token type.
		/// </value>
		public string TokenType
		{
			get => Settings.TokenType;
            protected set => Settings.TokenType = value;
		}

		/// <summary>
		///	Gets a value indicating whether this instance is token expired.
		/// </summary>
		/// <value>
		///	<c>true</c> if this instance is token expired; otherwise, <c>false</c>.
		/// </value>
		public bool IsTokenExpired => DateTime.Now >= new DateTime(this.ExpireDate);

		/// <summary>
		///		Updates the OAuth session.
		/// </summary>
		/// <param name="tokenType">Type of the token.</param>
		/// <param name="accessToken">The access token.</param>
		/// <param name="refreshToken">The refresh token.</param>
		/// <param name="expireDate">The expire date.</param>
		public void UpdateSession(string tokenType, string accessToken, string refreshToken, long expireDate)
		{
			this.AccessToken = accessToken;
			this.RefreshToken = refreshToken;
			this.ExpireDate = expireDate;
			this.TokenType = tokenType;
		}

	}
}
