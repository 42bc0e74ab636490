/*
 * Turns impulse-output mode events into group units, from either raw profile records or CSV
 * journal text. Both init methods rebuild Units from scratch and keep only events whose code or
 * text matches the ImpulseDescription table. The CSV path recovers each event's code by removing
 * the title prefix and looking the remaining text up by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.DlmsEventsProfiles
{
	public class GarlaniaSinglePhaseImpulseInputEventGroup : IGroup
	{
		private static readonly Dictionary< UInt16, string > ImpulseDescription = new Dictionary< UInt16, string >
		{
			{ 1, "|A| телеметрия" },
			{ 2, "|R| телеметрия" },
			{ 3, "|A| поверка" },
			{ 4, "|R| поверка" },
			{ 5, "Управление нагрузкой" },
			{ 6, "Выход 1 Гц" },
		};
		private static readonly string _title = "Режим импульсных выходов: ";

		public GarlaniaSinglePhaseImpulseInputEventGroup( GroupId id )
		{
			Id = id;
			Description = GroupIdHelper.Description[ id ];
		}

		public GroupId Id { get; }
		public string Description { get; set; }

		public List<GroupUnit> Units { get; set; }

		public virtual void InitWithRawEventProfile( RawEventProfile profile )
		{
			Units = new List< GroupUnit >();
			foreach ( var unit in profile.Units )
			{
				// Codes outside 1–6 are skipped, so raw units of other event types never reach
				// Units.
				if( ImpulseDescription.ContainsKey( unit.Value ) )
					Units.Add( new GroupUnit( unit.DateTime, unit.WorkTime, unit.Value, _title + ImpulseDescription[ unit.Value ] ) );
			}
		}

		public void InitWithCsvProfile( List< CsvProfile > profile )
		{
			Units = new List< GroupUnit >();
			for ( var i = 0; i < profile.Count; i++ )
			{
				var journal = profile[ i ];

				foreach ( var eventString in journal.EventsStrings )
				{
					if( eventString.StartsWith( _title ) )
					{
						// Stripping the prefix leaves the bare description, e.g. "Выход 1 Гц",
						// whose reverse lookup by value then yields code 6.
						var impulseOutputString = eventString.Replace( _title, "" );
						var imoulseOutput = ImpulseDescription.First( p => p.Value.Equals( impulseOutputString ) );

						Units.Add( new GroupUnit( journal.Date, (UInt32)i, imoulseOutput.Key, eventString ) );
					}
				}
			}
		}
	}
}
