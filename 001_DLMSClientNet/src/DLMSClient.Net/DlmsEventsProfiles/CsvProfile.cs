/*
 * Carries one CSV journal entry: a date and its event strings.
 */
using System;
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
	public class CsvProfile
	{
		public DateTime Date { get; set; }
		public List< string > EventsStrings { get; set; }
	}
}
