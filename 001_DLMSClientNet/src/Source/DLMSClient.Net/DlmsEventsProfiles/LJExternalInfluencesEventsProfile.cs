/*
 * Lists the external-influence journal's groups: magnetic and RF field exposure as paired events
 * (codes 1/2 and 6/7), and the three seal or door operations as single events (codes 3–5).
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
	public class LJExternalInfluencesEventsProfile : BaseJournalProfile
	{
		public override List<IGroup> Groups { get; set; } = new List<IGroup>
		{
			new PairEventGroup( GroupId.MagneticField, 1, "Магнитное поле - начало", 2, "Магнитное поле - окончание" ),
			new SingleEventGroup( GroupId.OperationOfTerminalCoverSeal, 3 ),
			new SingleEventGroup( GroupId.OperationOfHousingCoverSeal, 4 ),
			new SingleEventGroup( GroupId.OperationOfElectronicSealOfCabinetDoor, 5 ),
			new PairEventGroup( GroupId.RfFieldExposure, 6, "Воздействие ВЧ поля - начало", 7, "Воздействие ВЧ поля- окончание" ),
		};
	}
}
