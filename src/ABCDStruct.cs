/// <summary>
/// Four unsigned 32-bit integers grouped as one value type, named A through D.
/// </summary>
internal struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
