/*
 * Carries a card's Id, filled by AddCard and read by AddAttachmet.
 */
namespace TrelloLibrary
{
    public class Card
    {
        public string Id { get; set; }
    }
}
