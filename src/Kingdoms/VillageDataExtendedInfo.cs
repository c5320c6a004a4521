/*
 * Holds three public village timestamps, each starting at DateTime.MinValue when an instance is
 * created.
 */
namespace Kingdoms
{
    using System;

    public class VillageDataExtendedInfo
    {
        public DateTime interdictionTime = DateTime.MinValue;

        public DateTime peaceTime = DateTime.MinValue;

        public DateTime excommunicationTime = DateTime.MinValue;
    }
}
