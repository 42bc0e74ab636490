/*
 * Exception type with no members of its own, named for voltage profile errors.
 */
namespace StemReportLibrary
{
    using System;

    public class IncorrectVoltageProfileException : Exception
    {
    }
}
