/*
 * Supplies the current date and time through an interface.
 */
using System;

namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IDateTimeProvider
    {
        DateTime GetCurrentDateTime();
    }
}
