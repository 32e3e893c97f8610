/// <summary>
/// Names a field for the inspector (UnitBase marks its field groups with it).
/// </summary>
[System.AttributeUsage( System.AttributeTargets.Field )]
public class NameAttribute : System.Attribute
{
	public readonly string name;

	public NameAttribute( string name )
	{
		this.name = name;
	}
}
