/// <summary>
/// NumberValue の桁の単位。千の位ごとに K, M, B, T、その先は a から z（二文字で aa, ab ...）
/// ImageManager のスプライトのキーでもある
/// </summary>
public enum Column
{
	none = 0,
	K,
	M,
	B,
	T,
	a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p, q, r, s, t, u, v, w, x, y, z,
}
