/*
 * Checks the remove-ads button on the title: without a store price it shows a cover and is
 * unavailable, and when GameController.premiumPrice is set before Start the price is drawn with
 * sprites.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void WithNoStorePriceTheRemoveAdsButtonIsCoveredAndUnavailable()
	{
		using(Play play = new Play("Title"))
		{
			GameObject price = Play.Find("Price");
			Assert.Equal("priceCover", price.GetComponent<SpriteRenderer>().sprite.name);
			Assert.True(Play.Find("BtnRemoveAds").GetComponent<BasicButton>().unavailable);
			Assert.Equal(0, price.transform.childCount);
		}
	}

	[Fact]
	public void AStorePriceIsDrawnWithDigitsAndLetters()
	{
		using(Play play = new Play("Title", () => GameController.premiumPrice = "$1.99"))
		{
			Transform price = Play.Find("Price").transform;
			Assert.Equal(5, price.childCount);
			// Each character of $1.99 gets its own child sprite in order, digits from digitSmall
			// and the other characters from charSmall, placed left to right.
			Assert.Equal(new[] { "charSmall_0", "digitSmall_1", "charSmall_4", "digitSmall_9", "digitSmall_9" },
				Enumerable.Range(0, 5).Select(i => price.GetChild(i).GetComponent<SpriteRenderer>().sprite.name));
			Assert.False(Play.Find("BtnRemoveAds").GetComponent<BasicButton>().unavailable);
			float x0 = price.GetChild(0).localPosition.x, x1 = price.GetChild(1).localPosition.x;
			Assert.True(x1 > x0);
		}
	}
}
