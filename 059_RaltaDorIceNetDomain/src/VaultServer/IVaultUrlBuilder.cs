using System;

namespace RaltaDor.IceNet.Domain.VaultServer
{
	/// <summary>
	/// Provides a service that builds URLs to the vault server for service access.
	/// </summary>
	public interface IVaultUrlBuilder
	{
		/// <summary>
		/// Gets the maximum size of a HTTP request.
		/// </summary>
		long MaxRequestSize { get; }

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="expiration">Expiration date and time.</param>
		/// <returns>URL to vault server.</returns>
		string BuildUrl(string contentUuid, string command, DateTime expiration);

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="fileName">Name file for the download file.</param>
		/// <param name="mimeType">Mime type of the download.</param>
		/// <param name="expiration">Expiration date and time.</param>
		string BuildUrl(string contentUuid, string command, string fileName, string mimeType,
			DateTime expiration);

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="fileName">Name file for the download file.</param>
		/// <param name="mimeType">Mime type of the download.</param>
		/// <param name="contDisp">Content Disposition: inline / attachment.</param>
		/// <param name="expiration">Expiration date and time.</param>
		string BuildUrl(string contentUuid, string command, string fileName, string mimeType,
			string contDisp, DateTime expiration);

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="offset">Offset from beginning of the content.</param>
		/// <param name="size">Size of content.</param>
		/// <param name="expiration">Expiration date and time.</param>
		/// <returns>URL to vault server.</returns>
		string BuildUrl(string contentUuid, string command, long offset, int size,
			DateTime expiration);

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="isClient">Whether build url for client-side(e.g. js, swf).</param>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="expiration">Expiration date and time.</param>
		/// <returns>URL to vault server.</returns>
		string BuildUrl(bool isClient, string contentUuid, string command, DateTime expiration);

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="isClient">Whether build url for client-side(e.g. js, swf).</param>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="fileName">Name file for the download file.</param>
		/// <param name="mimeType">Mime type of the download.</param>
		/// <param name="expiration">Expiration date and time.</param>
		string BuildUrl(bool isClient, string contentUuid, string command,
			string fileName, string mimeType,
			DateTime expiration);

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="isClient">Whether build url for client-side(e.g. js, swf).</param>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="contDisp">Content Disposition: inline / attachment.</param>
		/// <param name="fileName">Name file for the download file.</param>
		/// <param name="mimeType">Mime type of the download.</param>
		/// <param name="expiration">Expiration date and time.</param>
		string BuildUrl(bool isClient, string contentUuid, string command, string fileName, string mimeType,
			string contDisp,
			DateTime expiration);

		/// <summary>
		/// Builds the URL.
		/// </summary>
		/// <param name="isClient">Whether build url for client-side(e.g. js, swf).</param>
		/// <param name="contentUuid">UUID of the content.</param>
		/// <param name="command">Command of the URL.</param>
		/// <param name="offset">Offset from beginning of the content.</param>
		/// <param name="size">Size of content.</param>
		/// <param name="expiration">Expiration date and time.</param>
		/// <returns>URL to vault server.</returns>
		string BuildUrl(bool isClient, string contentUuid, string command, long offset, int size,
			DateTime expiration);
	}
}
