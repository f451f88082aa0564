// Stand-in for UnityPersianPatcher: shapes Persian/Arabic letters into their presentation forms by
// Unicode's joining rules and reorders right-to-left runs for a text mesh that draws left to right.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityPersianPatcher
{
	public static class PersianCharacterPatcher
	{
		// letter -> first presentation form << 4 | number of forms (isolated, final, initial, medial)
		private static readonly Dictionary<char, int> forms = Build();

		private static Dictionary<char, int> Build()
		{
			var d = new Dictionary<char, int>();
			// U+0621..U+063A then U+0641..U+064A, laid out in order from U+FE80
			const string counts = "12222424244444222244444444" + "4444444224";
			int f = 0xFE80;
			for (int i = 0; i < counts.Length; i++)
			{
				int n = counts[i] - '0';
				d[(char)(i < 26 ? 0x621 + i : 0x641 + i - 26)] = f << 4 | n;
				f += n;
			}
			// Persian letters: پ چ ژ ک گ ی
			const string fa = "\u067E\uFB56\u0686\uFB7A\u0698\uFB8A\u06A9\uFB8E\u06AF\uFB92\u06CC\uFBFC";
			for (int i = 0; i < fa.Length; i += 2)
			{
				d[fa[i]] = fa[i + 1] << 4 | (fa[i] == '\u0698' ? 2 : 4);
			}
			return d;
		}

		private static bool IsMark(char c)
		{
			return c >= '\u064B' && c <= '\u065F' || c == '\u0670';
		}

		private static bool JoinsForward(char c)
		{
			return c == '\u0640' || forms.TryGetValue(c, out int v) && (v & 15) == 4;
		}

		private static bool JoinsBack(char c)
		{
			return c == '\u0640' || forms.TryGetValue(c, out int v) && (v & 15) > 1;
		}

		private static char Neighbour(string s, int i, int d)
		{
			for (i += d; i >= 0 && i < s.Length && IsMark(s[i]); i += d)
			{
			}
			return i >= 0 && i < s.Length ? s[i] : '\0';
		}

		private static bool IsRtl(char c)
		{
			return !char.IsDigit(c) && (c >= '\u0590' && c <= '\u08FF' || c >= '\uFB1D' && c <= '\uFDFF' || c >= '\uFE70' && c <= '\uFEFF');
		}

		private static bool IsLtr(char c)
		{
			return char.IsDigit(c) || char.IsLetter(c) && !IsRtl(c);
		}

		private static string Shape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (!forms.TryGetValue(c, out int v))
				{
					sb.Append(c);
					continue;
				}
				bool back = (v & 15) > 1 && JoinsForward(Neighbour(s, i, -1));
				int la = c == '\u0644' && i + 1 < s.Length ? "\u0622\u0623\u0625\u0627".IndexOf(s[i + 1]) : -1;
				if (la >= 0)
				{
					sb.Append((char)(0xFEF5 + la * 2 + (back ? 1 : 0)));
					i++;
					continue;
				}
				bool fwd = (v & 15) == 4 && JoinsBack(Neighbour(s, i, 1));
				sb.Append((char)((v >> 4) + (back ? (fwd ? 3 : 1) : (fwd ? 2 : 0))));
			}
			return sb.ToString();
		}

		private static string Reorder(string line)
		{
			char[] a = Shape(line).ToCharArray();
			Array.Reverse(a);
			for (int i = 0; i < a.Length; i++)
			{
				// keep each mark after its letter
				if (IsMark(a[i]))
				{
					int j = i;
					while (j < a.Length && IsMark(a[j]))
					{
						j++;
					}
					if (j < a.Length)
					{
						char b = a[j];
						Array.Copy(a, i, a, i + 1, j - i);
						a[i] = b;
					}
					i = j;
				}
			}
			for (int i = 0; i < a.Length; i++)
			{
				if (!IsLtr(a[i]))
				{
					int m = "()[]{}<>«»".IndexOf(a[i]);
					if (m >= 0)
					{
						a[i] = ")(][}{><»«"[m];
					}
					continue;
				}
				// a left-to-right run: letters and digits with only neutrals between them keep their order
				int j = i;
				for (int k = i + 1; k < a.Length && !IsRtl(a[k]); k++)
				{
					if (IsLtr(a[k]))
					{
						j = k;
					}
				}
				Array.Reverse(a, i, j - i + 1);
				i = j;
			}
			return new string(a);
		}

		public static string Patch(string s)
		{
			if (s == null || !s.Any(c => c >= '\u0600' && c <= '\u06FF'))
			{
				return s;
			}
			return string.Join("\n", s.Split('\n').Select(Reorder));
		}
	}
}
