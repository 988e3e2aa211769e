namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		public override string EditorObjectName
		{
			get;set; // Имя объекта в редакторе
		}
	}
}
