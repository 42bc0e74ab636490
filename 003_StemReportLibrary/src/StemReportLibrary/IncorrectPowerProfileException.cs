/*
 * Exception type with no members of its own, named for power profile errors.
 */
namespace StemReportLibrary
{
    using System;

    public class IncorrectPowerProfileException : Exception
    {
    }
}
