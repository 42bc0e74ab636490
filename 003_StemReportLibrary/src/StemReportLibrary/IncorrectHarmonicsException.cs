/*
 * Exception type with no members, thrown by MaceProfile.Validate for bad harmonics.
 */
namespace StemReportLibrary
{
    using System;

    public class IncorrectHarmonicsException : Exception
    {
    }
}
