using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

//This class is to be reused in different games
//It is for all in-app purchase items - featuring a button(shop item), title, cost and a checkmark
public abstract class PurchaseItem : MonoBehaviour
{


    protected Button _button;

    public Text lblDescription;
    public Text lblCost;
    public GameObject lblCheck;
    protected string cost;       //USD

    protected Purchaser purchaser;

    public abstract ProductType Type();
    public abstract string Id();
    public abstract void Apply();
    public abstract bool IsPurchased();

    /// <summary>
    /// Purchaser is looked up once; a Button must be on the same GameObject or this throws.
    /// </summary>
    private void Awake()
    {
        purchaser = FindObjectOfType<Purchaser>();
        _button = this.gameObject.GetComponent<Button>();
        _button.onClick.AddListener(() => { OnClick(); });
    }


    private void Start()
    {
        // UpdatePrice only stores the string; the label takes it here, once.
        lblCost.text = cost;

        if (IsPurchased())
        {
            lblCheck.SetActive(true);
            // Disabling the component blocks clicks; OnClick also checks IsPurchased for the same
            // reason.
            _button.enabled = false;
        }
        else
        {
            lblCheck.SetActive(false);
            _button.enabled = true;
        }
    }

    public void OnClick()
    {
        if (IsPurchased())
            return;

        purchaser.Purchase(Id());
    }

    public void UpdatePrice(string cost)
    {
        this.cost = cost;
    }

}
