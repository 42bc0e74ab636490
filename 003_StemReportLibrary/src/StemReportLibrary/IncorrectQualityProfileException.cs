/*
 * Exception type with no members of its own, named for quality profile errors.
 */
namespace StemReportLibrary
{
    using System;

    public class IncorrectQualityProfileException : Exception
    {
    }
}
