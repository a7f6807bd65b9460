/// <summary>
/// Shop item: name, graphic, price as a string, and shop category.
/// </summary>
public interface IMerchandise
{
	string Name { get; }

	string Graphic { get; }

	string Price { get; }

	ShopBase.CategoryType Category { get; }

}
