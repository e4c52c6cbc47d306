namespace Telsano.Mail
{
	/// <summary>
	/// ヘッダのエンコード方式
	/// </summary>
	public enum AwHeaderEncodingType
	{
		B,			// Base64
		Q,			// Quoted-Printable
		RFC2231		// パラメータ値のみ
	}

	/// <summary>
	/// コンテント転送エンコーディングの種類
	/// </summary>
	public enum AwContentTransferEncodingType
	{
		SevenBit,
		EightBit,
		Binary,
		Base64,
		Quoted_Printable
	}
}
