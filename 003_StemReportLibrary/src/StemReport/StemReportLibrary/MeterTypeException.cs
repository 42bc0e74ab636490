/*
 * Exception type with no members of its own, thrown for meter type errors.
 */
using System;

namespace StemReportLibrary
{
    public class MeterTypeException : Exception
    {
    }
}
