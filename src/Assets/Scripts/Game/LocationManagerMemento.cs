/*
 * Saved location state: per-location entries plus the current location's name.
 */
using System.Collections.Generic;

public class LocationManagerMemento
{
    public List<LocationMemento> AvailableLocations { get; set; }

    public string CurrentLocation { get; set; }
}
