using System.IO;
using System.Linq;
using RestSharp;
using TrelloLibrary;
using TrelloStandIn;
using Xunit;

namespace Meter_Config.Tests
{
    public class TrelloLibraryTests
    {
        [Fact]
        public void AddCardThenAttachment_StandInHoldsBoth()
        {
            using (var server = new TrelloServer(0))
            {
                var trello = new MinimalTrello("key", "token") { BaseUrl = server.BaseUrl };
                var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
                File.WriteAllBytes(file, new byte[] { 1, 2, 0, 255 });

                var card = trello.AddCard("Отзыв", "list-1", "описание & детали");
                var status = trello.AddAttachmet(card.Data, file);

                Assert.Equal(ResponseStatus.Completed, status);
                var stored = server.Cards[card.Data.Id];
                Assert.Equal(("Отзыв", "описание & детали", "list-1"), (stored.Name, stored.Desc, stored.IdList));
                var attachment = stored.Attachments.Single();
                Assert.Equal(Path.GetFileName(file), attachment.FileName);
                Assert.Equal(new byte[] { 1, 2, 0, 255 }, attachment.Bytes);
            }
        }
    }
}
