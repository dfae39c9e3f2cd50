/*
 * Tracks which location is current and, per location name, whether it is bought and its best
 * score, saving both through DataManager. Awake seeds the first listed location as current and
 * bought. Start then saves that seed when no save exists, or LoadMemento replaces it with the
 * saved entries. Lookups go by name, and buying spends hero gold and saves both hero and location
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationManager : MonoBehaviour
{
    public List<Location> Locations { get { return locations; } }

    public int LocationsCount { get { return locations.Count; } }

    [SerializeField]
    private List<Location> locations;

    /// <summary>
    /// Name of the current location, not an index; GetCurrentLocation resolves it.
    /// </summary>
    private string currentLocation;
    private DataManager dataManager;
    private HeroUpgradeManager heroUpgradeManager;
    /// <summary>
    /// Keyed by location name; a location without an entry counts as not bought, with best score 0.
    /// </summary>
    Dictionary<string, LocationMemento> availableLocations = new Dictionary<string, LocationMemento>();

    public Location GetCurrentLocation()
    {
        for (int i = 0; i < locations.Count; i++)
        {
            if (locations[i].LocationName == currentLocation)
            {
                return locations[i];
            }
        }

        // Null when no listed location has the stored name.
        return null;
    }

    public Location GetLocationByIndex(int index)
    {
        for (int i = 0; i < locations.Count; i++)
        {
            if (locations[i].LocationIndex == index)
            {
                return locations[i];
            }
        }

        return null;
    }

    public int GetLocationBestScore(Location location)
    {
        if (availableLocations.ContainsKey(location.LocationName))
        {
            return availableLocations[location.LocationName].BestScore;
        }
        else
        {
            return 0;
        }
    }

    public bool IsLocationBought(Location location)
    {
        if (availableLocations.ContainsKey(location.LocationName))
        {
            return availableLocations[location.LocationName].IsBought;
        }
        else
        {
            return false;
        }
    }

    public bool CanBuyLocation(Location location)
    {
        // Equal gold is enough: 100 gold buys a location costing 100.
        if (heroUpgradeManager.CurrentGoldCount >= location.CostToUnlock)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void BuyLocation(Location location)
    {
        if(CanBuyLocation(location))
        {
            // The entry is created on the first purchase; gold is taken and the hero saved before
            // the entry is marked bought and saved.
            if (!availableLocations.ContainsKey(location.LocationName))
            {
                availableLocations.Add(location.LocationName, new LocationMemento()
                {
                    Name = location.LocationName,
                });
            }

            heroUpgradeManager.CurrentGoldCount -= location.CostToUnlock;
            heroUpgradeManager.SaveMemento();
            availableLocations[location.LocationName].IsBought = true;
            SaveMemento();
        }
    }

    public void SetLocationBestScore(Location location, int score)
    {
        // Scores for locations without an entry are dropped.
        if (availableLocations.ContainsKey(location.LocationName))
        {
            availableLocations[location.LocationName].BestScore = score;
            SaveMemento();
        }
    }

    public void SetCurrentLocation(Location location)
    {
        currentLocation = location.LocationName;
        SaveMemento();
    }

    public void LoadMemento()
    {
        // Clearing first drops the Awake seed; Dictionary.Add throws if two saved entries share a
        // name.
        availableLocations.Clear();
        foreach(var memento in dataManager.Save.LocationManagerMemento.AvailableLocations)
        {
            availableLocations.Add(memento.Name, memento);
        }

        currentLocation = dataManager.Save.LocationManagerMemento.CurrentLocation;
    }

    public void SaveMemento()
    {
        // A fresh list of all entries replaces the saved list.
        List<LocationMemento> locationMementos = new List<LocationMemento>();
        locationMementos.AddRange(availableLocations.Values);
        dataManager.Save.LocationManagerMemento.AvailableLocations = locationMementos;
        dataManager.Save.LocationManagerMemento.CurrentLocation = currentLocation;
        dataManager.SaveData();
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // The location list must hold at least one location; the first one is the default.
        currentLocation = locations[0].LocationName;
        availableLocations.Add(currentLocation, new LocationMemento() { Name = currentLocation, IsBought = true, BestScore = 0 });
        dataManager = FindObjectOfType<DataManager>();
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
    }
    private void Start()
    {
        if (dataManager.Save.LocationManagerMemento == null)
        {
            dataManager.Save.LocationManagerMemento = new LocationManagerMemento();
            SaveMemento();
        }
        else
        {
            LoadMemento();
        }
    }
}
