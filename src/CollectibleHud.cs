/*
 * Lets world pickups find their HUD icons. Each icon registers itself in Start as the static money
 * or carrots entry, and the static lookups return the world-space centre of that image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CollectibleHud : MonoBehaviour
{

    public enum TypeOfCollectible
    {
        Money,
        Carrots
    }

    public TypeOfCollectible type;

    public static CollectibleHud money;
    public static CollectibleHud carrots;

    Image thisImage;

    // Start is called before the first frame update
    void Start()
    {
        if (type == TypeOfCollectible.Carrots) carrots = this;
        else if (type == TypeOfCollectible.Money) money = this;

        thisImage = GetComponent<Image>();
    }


    public static Vector2 MoneyHUDPosition()
    {
        Vector3[] corners = new Vector3[4];
        money.thisImage.rectTransform.GetWorldCorners(corners);

        // Averaging the four world corners gives the rectangle's centre; the icon must have run
        // Start before any pickup asks for it.
        var v = corners[0] + corners[1] + corners[2] + corners[3];

        return v * 0.25f;
    }

    public static Vector2 CarrotsHUDPosition()
    {
        Vector3[] corners = new Vector3[4];
        carrots.thisImage.rectTransform.GetWorldCorners(corners);

        var v = corners[0] + corners[1] + corners[2] + corners[3];

        return v * 0.25f;
    }
}
