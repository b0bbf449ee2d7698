// Stand-in for the Umeng analytics SDK (game analytics): levels, payments and item use, each
// recorded as a log line such as "Umeng GA.Pay 20 YDMG chaozhilibao 1 0".
namespace Umeng
{
	public class GA : Analytics
	{
		public enum PaySource
		{
			YDMG,
		}

		public static void StartLevel(string level)
		{
			Record("GA.StartLevel", level);
		}

		public static void FinishLevel(string level)
		{
			Record("GA.FinishLevel", level);
		}

		public static void FailLevel(string level)
		{
			Record("GA.FailLevel", level);
		}

		/// <summary>
		/// Real money paid for in-game coin.
		/// </summary>
		public static void Pay(double cash, PaySource source, double coin)
		{
			Record("GA.Pay", cash, source, coin);
		}

		/// <summary>
		/// Real money paid for amount of an item.
		/// </summary>
		public static void Pay(double cash, PaySource source, string item, int amount, double price = 0)
		{
			Record("GA.Pay", cash, source, item, amount, price);
		}

		/// <summary>
		/// Amount of an item used (bought with in-game coin) at price each.
		/// </summary>
		public static void Use(string item, int amount, double price)
		{
			Record("GA.Use", item, amount, price);
		}
	}
}
