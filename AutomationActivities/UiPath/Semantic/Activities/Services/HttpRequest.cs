/*
 * Builds HttpRequestMessage objects for JSON GET, POST and PUT calls and for multipart file
 * uploads; sending is left to the caller. JSON bodies are sent as UTF-8 with an application/json
 * content type. The generic POST overload serializes its value with ToJson and then hands the
 * string to the string overload.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal static class HttpRequest
{
    public static HttpRequestMessage CreatePostJson(string json, string endpoint)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, endpoint)
        {
            Content = new StringContent(json, Encoding.UTF8, "application/json")
        };
        return request;
    }

    public static HttpRequestMessage CreatePutJson(string json, string endpoint)
    {
        var request = new HttpRequestMessage(HttpMethod.Put, endpoint)
        {
            Content = new StringContent(json, Encoding.UTF8, "application/json")
        };
        return request;
    }
    
    public static HttpRequestMessage CreateGet(string endpoint)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, endpoint);
        return request;
    }

    public static HttpRequestMessage CreatePostJson<T>(T content, string endpoint)
    {
        var json = content.ToJson();

        return CreatePostJson(json, endpoint);
    }
    
    public static HttpRequestMessage CreatePostFile(Stream stream, string endpoint, string contentType, string name="file", string fileName="file")
    {
        var formData = new MultipartFormDataContent();

        // Rewinds the stream so the whole stream uploads even if it was read earlier; a
        // non-seekable stream is sent from its current position.
        if (stream.CanSeek)
        {
            stream.Seek(0, SeekOrigin.Begin);
        }

        // The stream is wrapped, not copied; disposing the request disposes the form content and,
        // through it, this stream.
        var streamContent = new StreamContent(stream)
        {
            Headers =
            {
                ContentType = new MediaTypeHeaderValue(contentType)
            }
        };

        // name becomes the form field name and fileName the file name in the part's
        // Content-Disposition header.
        formData.Add(streamContent, name, fileName);

        var request = new HttpRequestMessage(HttpMethod.Post, endpoint)
        {
            Content = formData
        };

        return request;
    }
}
