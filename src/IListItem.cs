/// <summary>
/// A panel that ItemList fills with one data item.
/// </summary>
public interface IListItem
{
	void SetData(object dataObject);

	void IsActive();
}
