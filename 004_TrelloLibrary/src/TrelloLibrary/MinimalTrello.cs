/*
 * Wraps two Trello REST calls made through RestSharp: creating a card in a list and uploading a
 * local file as a card attachment. GetRequest builds each request with the stored key and token,
 * and GetClient builds a fresh client for each call. The Card that AddCard returns supplies the Id
 * that AddAttachmet needs, so a card is created before anything is attached to it.
 */
using RestSharp;
using System.IO;
using System.Net;

namespace TrelloLibrary
{
    public class MinimalTrello
    {
        public string BaseUrl { get; set; } = "https://api.trello.com/1/";
        /// <summary>
        /// Sent as the "key" parameter on every request.
        /// </summary>
        private readonly string userId;
        private readonly string token;

        public string UserId
        {
            get
            {
                return userId;
            }
        }

        public string Token
        {
            get
            {
                return token;
            }
        }

        public MinimalTrello(string userId, string token)
        {
            this.userId = userId;
            this.token = token;
        }

        public IRestResponse<Card> AddCard(string message, string listId, string description)
        {
            var client = GetClient();

            var request = GetRequest(RestSharp.Method.POST, "cards?keepFromSource=all,url");
            request.AddQueryParameter("name", message);
            request.AddQueryParameter("idList", listId);
            request.AddQueryParameter("desc", description);

            // Execute<Card> deserializes the response body, so Data.Id holds the new card's Id.
            return client.Execute<Card>(request);
        }

        public ResponseStatus AddAttachmet(Card data, string file)
        {
            var client = GetClient();

            var request = GetRequest(RestSharp.Method.POST, "cards/{cardId}/attachments?");
            request.AddUrlSegment("cardId", data.Id);
            // Reads the whole file into memory, so a missing file throws before any network call.
            var bytes = File.ReadAllBytes(file);
            request.AddFile("file", bytes, Path.GetFileName(file), null);
            
            // Only the transport status is returned, so an HTTP error reply can still report
            // Completed.
            return client.Execute(request).ResponseStatus;
        }

        private RestClient GetClient()
        {
            // These settings are process-wide and are reapplied on every call.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; ServicePointManager.Expect100Continue = true;
            return new RestClient(BaseUrl);
        }

        private RestRequest GetRequest(Method method, string url)
        {
            var request = new RestRequest(url, method);
            request.AddParameter("key", this.UserId);
            request.AddParameter("token", this.Token);
            return request;
        }

    }

}
