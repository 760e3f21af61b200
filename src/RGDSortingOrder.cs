/// <summary>Order in which saved records are restored, lowest first.</summary>
public enum RGDSortingOrder
{
	First,
	Base,
	NetworkBehaviour
}
