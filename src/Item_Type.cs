/// <summary>
/// Lists five item kinds numbered 0 to 4; None is 0, so default(Item_Type) is None.
/// </summary>
public enum Item_Type
{
    None,
    Toy,
    Cake,
    Bones,
    Milk
}
