/*
 * Describes the voltage journal's events and can copy itself with a voltage transformation factor
 * applied. Most groups pair a start code with an end code. Dip, Overstrain and VoltageAbort use
 * StemVoltageEventGroup, and these are the only groups the copy rebuilds.
 */
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;

    public class StemVoltageEventsProfile: BaseJournalProfile
    {
        /// <summary>
        /// Returns a new profile whose list keeps this profile's group order. Each
        /// StemVoltageEventGroup is replaced by its own transformed copy. Every other group is the
        /// same object as in this profile, so state set on a shared group, such as its Units, shows
        /// in both profiles.
        /// </summary>
        public StemVoltageEventsProfile CloneWithVoltageTransformation(uint dataVoltageTransform)
        {
            var voltageEventProfile = new StemVoltageEventsProfile();
            // This replaces the list the new profile built in its initializer, so the copy follows
            // this instance's current Groups even if they were replaced earlier.
            voltageEventProfile.Groups= Groups.Select(group =>
            {
                var profile = group as StemVoltageEventGroup;
                return profile != null ? profile.CloneWithVoltageTransformation(dataVoltageTransform) : group;
            }).ToList();
            return voltageEventProfile;
        }

        /// <summary>
        /// Pair codes run from 1 to 26 as consecutive pairs, an odd start followed by an even end,
        /// plus 128/129. The StemVoltageEventGroup entries take codes 30, 31 and 27.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new PairEventGroup(GroupId.VoltageInterruptionPhaseA, 1, "Прерывание напряжения фазы А", 2, "Восстановление напряжения фазы А"),
            new PairEventGroup(GroupId.VoltageInterruptionPhaseB, 3, "Прерывание напряжения фазы В", 4, "Восстановление напряжения фазы В"),
            new PairEventGroup(GroupId.VoltageInterruptionPhaseC, 5, "Прерывание напряжения фазы С", 6, "Восстановление напряжения фазы С"),
            new PairEventGroup(GroupId.HighVoltage, 7, "Высокое напряжение начало", 8, "Высокое напряжение конец"),
            new PairEventGroup(GroupId.LowVoltage, 9, "Низкое напряжение начало", 10, "Низкое напряжение конец"),
            new PairEventGroup(GroupId.ExcessVoltageUnbalanceFactorInReverseOrder, 11, "Превышение коэффициента несимметрии напряжений по обратной последовательности начало", 12, "Превышение коэффициента несимметрии напряжений по обратной последовательности конец"),
            new PairEventGroup(GroupId.HighVoltagePhaseA, 13, "Высокое напряжение фазы А начало", 14, "Высокое напряжение фазы А конец"),
            new PairEventGroup(GroupId.HighVoltagePhaseB, 15, "Высокое напряжение фазы В начало", 16, "Высокое напряжение фазы В конец"),
            new PairEventGroup(GroupId.HighVoltagePhaseC, 17, "Высокое напряжение фазы С начало", 18, "Высокое напряжение фазы С конец"),
            new PairEventGroup(GroupId.LowVoltagePhaseA, 19, "Низкое напряжение фазы А начало", 20, "Низкое напряжение фазы А конец"),
            new PairEventGroup(GroupId.LowVoltagePhaseB, 21, "Низкое напряжение фазы В начало", 22, "Низкое напряжение фазы В конец"),
            new PairEventGroup(GroupId.LowVoltagePhaseC, 23, "Низкое напряжение фазы С начало", 24, "Низкое напряжение фазы С конец"),
            new PairEventGroup(GroupId.WrongPhaseSequence, 25, "Неправильная последовательность фаз начало", 26, "Неправильная последовательность фаз конец"),
            new StemVoltageEventGroup(GroupId.Dip,30),
            new StemVoltageEventGroup(GroupId.Overstrain,31),
            new StemVoltageEventGroup(GroupId.VoltageAbort,27),
            new PairEventGroup(GroupId.ExcessVoltageUnbalanceFactorInZeroOrder, 128, "Превышение коэффициента несимметрии напряжений по нулевой последовательности начало", 129, "Превышение коэффициента несимметрии напряжений по нулевой последовательности конец")
        };
    }
}
