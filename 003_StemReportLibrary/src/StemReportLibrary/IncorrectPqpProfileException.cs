/*
 * Exception type with no members of its own, named for pqp profile errors.
 */
namespace StemReportLibrary
{
    using System;

    public class IncorrectPqpProfileException : Exception
    {
    }
}
