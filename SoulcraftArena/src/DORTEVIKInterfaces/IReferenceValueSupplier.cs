/*
 * Maps a property name to a list of candidate reference objects.
 */
using System.Collections.Generic;


namespace DORTEVIKInterfaces
{
    public interface IReferenceValueSupplier
    {
        List<object> GetReferenceList(string propertyName);
    }
}
