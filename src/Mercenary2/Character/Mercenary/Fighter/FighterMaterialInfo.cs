/// <summary>
/// One material override of a fighter: id 0 is the model's own value, higher ids the overrides
/// in the order they came. obj holds a shader name, a Color or a float.
/// </summary>
public class FighterMaterialInfo
{
    public int id;
    public object obj;

    public FighterMaterialInfo(int id, object obj)
    {
        this.id = id;
        this.obj = obj;
    }
}
