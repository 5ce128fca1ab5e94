using Assets.Scripts.Security;
using Xunit;

namespace Game.Tests
{
	public class SafeTypesTests
	{
		[Fact]
		public void SafeIntKeepsItsValueThroughTheImplicitConversion()
		{
			SafeInt price = 10000;
			Assert.Equal(10000, price.GetValue());
		}
	}
}
