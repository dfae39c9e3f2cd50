/*
 * Drives the location picker, a panel that pages through locations. Bought locations show their
 * details; locked ones show placeholders and an unlock cost. selectedLocation is the state every
 * button reads, and it becomes null when paging past the last location, which shows a 'will soon'
 * panel. Next appears only on bought locations, so paging forward stops at the first locked one.
 * Start commits the selection to LocationManager, saves it and loads the fight scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LocationSelect : MonoBehaviour
{
    [SerializeField]
    private string fightSceneName;
    [SerializeField]
    private GameObject locationSelectPanel;
    [SerializeField]
    private GameObject contentBoughtPanel;
    [SerializeField]
    private GameObject contentLockedPanel;
    [SerializeField]
    private GameObject contentWillSoonPanel;
    [SerializeField]
    private Image backgroundImageBoughtPanel;
    [SerializeField]
    private Image backgroundImageLockedPanel;
    [SerializeField]
    private Text nameTextBoughtPanel;
    [SerializeField]
    private Text nameTextLockedPanel;
    [SerializeField]
    private Text descTextBoughtPanel;
    [SerializeField]
    private Text descTextLockedPanel;
    [SerializeField]
    private Text costText;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Button startButton;
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Button privButton;

    private LocationManager locationManager;
    private LangManager langManager;

    private Location selectedLocation;

    public void ShowLocationSelectPanel()
    {
        locationSelectPanel.SetActive(true);

        // Paging always begins at the location LocationManager currently holds.
        SetLocation(locationManager.GetCurrentLocation());
    }

    private void SetLocation(Location location)
    {
        selectedLocation = location;
        var isLocationBought = locationManager.IsLocationBought(location);

        contentWillSoonPanel.SetActive(false);
        contentBoughtPanel.SetActive(isLocationBought);
        contentLockedPanel.SetActive(!isLocationBought);
        startButton.gameObject.SetActive(isLocationBought);
        buyButton.gameObject.SetActive(!isLocationBought);

        if (isLocationBought)
        {
            backgroundImageBoughtPanel.sprite = location.BackgroundImage;
            nameTextBoughtPanel.text = langManager.GetString(location.LocationName);
            descTextBoughtPanel.text = string.Format(langManager.GetString("location_desc"), location.LocationLevel, locationManager.GetLocationBestScore(location));
        }
        else
        {
            backgroundImageLockedPanel.sprite = location.BackgroundImage;
            nameTextLockedPanel.text = "???";
            descTextLockedPanel.text = string.Format(langManager.GetString("location_desc"), "??", "?");
            costText.text = location.CostToUnlock.ToString();
        }
        nextButton.gameObject.SetActive(isLocationBought);
        // Previous is hidden on the first location, index 0.
        privButton.gameObject.SetActive(location.LocationIndex > 0);
    }

    private void StartGame()
    {
        // The selection is committed and saved before the loading panel appears and the scene load
        // starts.
        locationManager.SetCurrentLocation(selectedLocation);
        locationManager.SaveMemento();
        FindObjectOfType<LoadingPanel>().Show();
        SceneManager.LoadScene(fightSceneName);
    }

    private void BuyLocation()
    {
        locationManager.BuyLocation(selectedLocation);
        // The panel is rebuilt from LocationManager afterwards, so it shows the bought state as it
        // stands after the call.
        SetLocation(selectedLocation);
    }

    private void Next()
    {
        Location location = locationManager.GetLocationByIndex(selectedLocation.LocationIndex + 1);
        // Past the last index, the 'will soon' panel replaces both content panels, and the null
        // selection marks this state for Previous.
        if (location == null) //Will soon
        {
            contentBoughtPanel.SetActive(false);
            contentLockedPanel.SetActive(false);
            contentWillSoonPanel.SetActive(true);

            nextButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);
            startButton.gameObject.SetActive(false);
            selectedLocation = null;
        }
        else
        {
            SetLocation(location);
        }
    }

    private void Previous()
    {
        // Guards the first location; a null selection passes through so the player can step back
        // from the 'will soon' panel.
        if (selectedLocation != null && selectedLocation.LocationIndex - 1 < 0)
        {
            return;
        }
        Location location;
        if (selectedLocation == null)
        {
            // Going back from the 'will soon' panel lands on the last location, the one just paged
            // past.
            location = locationManager.GetLocationByIndex(locationManager.LocationsCount - 1);
        }
        else
        {
            location = locationManager.GetLocationByIndex(selectedLocation.LocationIndex - 1);
        }
        SetLocation(location);
    }

    private void Awake()
    {
        locationManager = FindObjectOfType<LocationManager>();
        langManager = FindObjectOfType<LangManager>();

        startButton.onClick.AddListener(StartGame);
        buyButton.onClick.AddListener(BuyLocation);
        nextButton.onClick.AddListener(Next);
        privButton.onClick.AddListener(Previous);
    }
}
