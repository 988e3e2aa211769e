using System.Xml.Serialization;

namespace LogicEngine
{
	/// <summary>
	/// Эмоциональная связь между код-классом и персонажем
	/// </summary>
	public partial class clRelation: BaseObject
	{
    }
} //namespace
