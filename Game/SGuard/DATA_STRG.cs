namespace SGuard
{
	// One storage slot of CSecureVarBase: the scrambled value bytes, the random filler put back
	// when the value moves on, and whether this slot holds the live value.
	public struct DATA_STRG
	{
		public byte[]	acStorage;
		public byte[]	acGarbage;
		public bool		bActive;
	}
}
