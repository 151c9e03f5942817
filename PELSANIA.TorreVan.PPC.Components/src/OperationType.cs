/*
 * Lists operation kinds, each valued as its initial letter's character code except None, which is
 * zero.
 */
namespace PELSANIA.TorreVan.PPC.Components
{
	public enum OperationType
	{
		None = (byte) 0,
		Add = (byte) 'A',
		Edit = (byte) 'E',
		Delete = (byte) 'D',
		Load = (byte) 'L',
	}
}
