/// <summary>
/// Role ids of BaseObject.curRole; None is the step where nobody speaks.
/// </summary>
public class RoleId
{
    public const byte None = 0;
}
