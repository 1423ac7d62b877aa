/// <summary>
/// Gun fire modes, chosen through the gun's fireMethod field.
/// </summary>
public enum FireMethod
{
    onHold,
    SemiAutomatic
}
