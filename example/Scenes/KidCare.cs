/*
 * Builds the kid-care scene around one KidCareSystem. It fills that system's fields with the kid,
 * its eating and drop effects, two trigger zones, four draggable items, the stock labels, the need
 * bars and the guide panel. The kid and the items are placed in world space in front of a camera
 * at z -10, while the texts, bars and guide go under a Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The kid with its zones and effects, one draggable item per Item_Type along the bottom, the stock texts
    /// and bars under MainCanvas, and the care guide with its hand icons.
    /// </summary>
    static void KidCare()
    {
        MainCamera().transform.position = new Vector3(0, 0, -10);
        var kc = Add<KidCareSystem>("KidCareSystem");
        var kid = Add<Animator>("Kid").gameObject;
        kid.transform.position = new Vector3(0, 1, 0);
        kid.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Kid" };
        kc.Kid = kid;
        // Each effect is a sprite object under the kid, and its sprite carries the effect's name.
        GameObject Effect(string name)
        {
            var e = Add<SpriteRenderer>(name, kid.transform, false);
            e.sprite = new Sprite { name = name };
            return e.gameObject;
        }
        kc.CakeBeingEaten = Effect("CakeBeingEaten");
        kc.BoneBeingEaten = Effect("BoneBeingEaten");
        kc.MilkBeingDrink = Effect("MilkBeingDrink");
        kc.ToyBeingPlayedWith = Effect("ToyBeingPlayedWith");
        kc.FoodDropEffect = Effect("FoodDropEffect");
        kc.ToyDropEffect = Effect("ToyDropEffect");
        // Two trigger colliders sit on the kid, each tagged with its own name. The food zone is
        // half a unit above the centre and the toy zone half a unit below.
        foreach (var zone in new[] { "ForFood", "ForToys" })
        {
            var collider = Add<BoxCollider2D>(zone, kid.transform);
            collider.isTrigger = true;
            collider.gameObject.tag = zone;
            collider.transform.localPosition = new Vector3(0, zone == "ForFood" ? 0.5f : -0.5f, 0);
        }

        Item_Type[] items = { Item_Type.Cake, Item_Type.Bones, Item_Type.Milk, Item_Type.Toy };
        // Items are spaced 3 units apart along y = -3: cake, bones, milk and toy sit at x -4.5,
        // -1.5, 1.5 and 4.5.
        for (int i = 0; i < items.Length; i++)
        {
            var item = Add<DragDropScript>(items[i].ToString());
            item.item = items[i];
            item.Draggable = true;
            item.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = items[i].ToString() };
            item.transform.position = new Vector3(-4.5f + 3 * i, -3, 0);
        }

        var canvas = Canvas();
        var main = Obj("MainCanvas", canvas);
        kc.MainCanvas = main;
        // Each stock label starts at "2" and holds a button whose click calls watchVideoToGetItems
        // with the item's reward id. The id is a parameter of this call, so each button keeps its
        // own value.
        Text Stock(string name, int rewardId)
        {
            var label = Label(name, main.transform, "2");
            var marker = Add<Button>(name + "Empty", label.transform);
            marker.onClick.AddListener(() => kc.watchVideoToGetItems(rewardId));
            Label("Text", marker.transform, "Out of stock: watch a video for 4 more");
            return label;
        }
        // Reward ids 0 to 3 follow the same order as the items above.
        kc.CakeLeft = Stock("CakeLeft", 0);
        kc.BonesLeft = Stock("BonesLeft", 1);
        kc.MilkLeft = Stock("MilkLeft", 2);
        kc.ToysLeft = Stock("ToysLeft", 3);
        kc.Hunger = Add<Image>("Hunger", main.transform);
        kc.Thirst = Add<Image>("Thirst", main.transform);
        kc.Mood = Add<Image>("Mood", main.transform);

        kc.GuidePnl = Obj("GuidePnl", canvas, false);
        Label("GuideText", kc.GuidePnl.transform);
        kc.instructions = new[]
        {
            "Your kid needs you! Let's take care of him.",
            "He is hungry: drag the cake or the bones to his mouth.",
            "He is thirsty: drag the milk to his hands.",
            "He is bored: drag the toy to his hands."
        };
        // There are four hand icons under the Canvas, the same count as the four instructions.
        kc.HandIcons = new GameObject[4];
        for (int i = 0; i < 4; i++)
            kc.HandIcons[i] = Add<Image>("HandIcon" + i, canvas, false).gameObject;
    }
}
