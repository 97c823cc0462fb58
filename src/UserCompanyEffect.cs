/// <summary>
/// Records a company effect's id and whether it is unlocked, initially false.
/// </summary>
public class UserCompanyEffect
{
    public int id;
    public bool unlocked = false;
}
