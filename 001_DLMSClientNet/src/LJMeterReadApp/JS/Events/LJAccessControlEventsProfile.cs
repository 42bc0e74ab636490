using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJAccessControlEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new LJCommunicationSingleEventGroup(GroupId.MeterAccessError, 1), //Ошибка доступа к счетчику
            new LJCommunicationSingleEventGroup(GroupId.ProtocolError, 2), // Ошибка протокола
            new LJCommunicationSingleEventGroup(GroupId.IncorrectPasswordBlocking, 3), // Блокировка неверным паролем
            new LJCommunicationSingleEventGroup(GroupId.FirmwareVerificationFailed, 4), // Проверка прошивки не пройдена
        };
    }
}
