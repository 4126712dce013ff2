/*
 * Runs the upgrade shop shown during breaks between waves. Awake builds one clickable card per
 * configured upgrade. A click either spends coins and applies the upgrade by its name, or flashes
 * a not-enough-coins notice. Setup opens the shop and freezes time, and Update hides it once the
 * break ends while keeping the coin count current.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
public class ShopController : MonoBehaviour
{
    [SerializeField] private Transform shopContent;
    [SerializeField] TMP_Text title;
    [SerializeField] GameObject itemPrefab;
    [SerializeField] GameObject NoenoughCoins;
    [SerializeField] private Upgrade[] upgrades;
    private float showTime;
    
    private void Awake()
    {
        foreach (Upgrade upgrade in upgrades)
        {
            GameObject go = Instantiate(itemPrefab, shopContent);
            upgrade.itemRef = go;
            // Only direct children are matched, by exact name: cost, Title, Description and Image.
            // Other children are left as they are.
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.name == "cost")
                {
                    child.gameObject.GetComponentInChildren<TMP_Text>().text = ": " + upgrade.cost;
                }
                else if (child.gameObject.name == "Title")
                {
                    child.gameObject.GetComponent<TMP_Text>().text = upgrade.Name;
                }
                else if (child.gameObject.name == "Description")
                {
                    child.gameObject.GetComponent<TMP_Text>().text = upgrade.Description;
                }
                else if (child.gameObject.name == "Image")
                {
                    child.gameObject.GetComponent<Image>().sprite = upgrade.image;
                }
            }
            // The foreach variable is fresh on each iteration in C#, so each button's lambda buys
            // its own upgrade.
            go.GetComponent<Button>().onClick.AddListener(() => { BuyUpgrade(upgrade); });
        }

    }

    

    [System.Serializable]
    public class Upgrade
    {
        public string Name;
        public int cost;
        public Sprite image;
        
        public string Description;
        /// <summary>
        /// Set in Awake to the card built for this upgrade.
        /// </summary>
        [HideInInspector] public GameObject itemRef;

    }

    private void BuyUpgrade(Upgrade upgrade)
    {
        if (GameController.instance.money >= upgrade.cost)
        {
            GameController.instance.modifyMoney(-upgrade.cost);
            ApplyUpgrade(upgrade);
        }
        else
        {
            // Unscaled time keeps counting while timeScale is 0, so the notice shows for half a
            // second inside the frozen shop.
            showTime = Time.unscaledTime + 0.5f;
        }
    }

    void ApplyUpgrade(Upgrade upgrade)
    {
        // Matching is on the exact Name string. Health raises only the maximum, not current
        // health, and Attack Speed adds 0.1 shots per second.
        switch (upgrade.Name)
        {
            case "Damage":
                Debug.Log("de");
                GameController.instance.modifyDamage(2);
                break;

            case "Health":
                Debug.Log("hp");
                GameController.instance.maxhealth += 5;
                break;
            case "Attack Speed":
                Debug.Log("as");
                GameController.instance.modifyShootingRate(0.1f);
                break;
            default :
                Debug.Log("upgrade not exist");
                break;
        }

    }


    public void Setup()
    {
        gameObject.SetActive(true);
        GenerateCards();
        GameController.CheckResume();
    }

    public void Update()
    {
        if (!GameController.instance.InBrake)
        {
            gameObject.SetActive(false);
        }
        title.text = "Coins: " + GameController.instance.money;

        
        if (Time.unscaledTime <= showTime)
        {
            NoenoughCoins.SetActive(true);
        }
        
        else
        {
            NoenoughCoins.SetActive(false);
        }
    }

    public void GenerateCards()
    {
    }

}
