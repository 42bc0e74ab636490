/*
 * Marks one MACE profile period by its end time and type.
 */
using System;
using StemReportLibrary;

namespace DLMSClient.Net.Quality
{
    public class MaceIndex
    {
        public DateTime EndTime {get; set;}

        public DateTime StarTime
        {
            // Recomputed on every read: Day gives EndTime minus one day, and every other type
            // gives minus seven days.
            get { 
                return this.MaceType != MaceProfilePeriod.Day 
                    ? EndTime.AddDays(-7d) 
                    : EndTime.AddDays(-1d); 
            }
        }

        public MaceProfilePeriod MaceType { get; set; }
    }
}
