/// <summary>
/// Subcategories of the database's customizable items. Chest, Pants, Shoes and Backpack can not be
/// taken off.
/// </summary>
public enum ItemSubCategories
{
	Hat = 0,
	Hair = 1,
	Ponytail = 2,
	Beard = 3,
	Eyebrows = 4,
	Chest = 5,
	Pants = 7,
	Shoes = 8,
	Backpack = 10
}
