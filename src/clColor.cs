using System;
using System.Collections.Generic;
using System.IO;


namespace LogicEngine
{
public class clColor : BaseObject, ISerializeBin
	{
		public static Action<clColor> OnObjectCreated;
		public long clColor_ObjectID=0;
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID
		{
			get
			{
				return clColor_ObjectID;
			}
		}
		delegate void DReadclColorField(GBufferReader br, clColor obj);
		static Dictionary<string, DReadclColorField> ReadField;
		static clColor()
		{
			ReadField = new Dictionary<string, DReadclColorField>();

			ReadField[Utils.GetHash("ID","long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, clColor obj) =>
				{
					obj.ID = br.ReadInt64();
				};
			ReadField[Utils.GetHash("AbItems","List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (GBufferReader br, clColor obj) =>
				{
					Int32 hash_id = 0;
					Int32 cnt = 0;
					cnt = br.ReadInt32();
					if(cnt==-1) obj.AbItems = null; else {
					obj.AbItems = new List<clAbilityItem>(); 
					for(int _i_=0;_i_<cnt;_i_++){
					hash_id = br.ReadInt32();
					if(hash_id==-1) obj.AbItems.Add(null); else if(hash_id==-2) {
					Int64 _objid_= br.ReadInt64();
					if(_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[_objid_]); else obj.AbItems.Add(null);
					}
					else if(br.ContainReadObject(hash_id)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash_id)); else {
					var __item__ = ClassCreator.Create(br.ReadString()) as clAbilityItem; 
					if(__item__ != null) {
					br.AddToReadObject(hash_id, __item__);
					__item__.DeserializeBinVersionSafe(br);
					}
					obj.AbItems.Add(__item__);
					}}}};
			ReadField[Utils.GetHash("ColorType","clColorType")] = ReadField[Utils.GetHash(3315541385247553095L, 36920856341652507L)] = (GBufferReader br, clColor obj) =>
				{
					Int32 hash_id = 0;
					hash_id = br.ReadInt32();
					if(hash_id==-1) obj.ColorType = null; else if(hash_id==-2) {
					Int64 _objid_= br.ReadInt64();
					if(_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_)) obj.ColorType = (clColorType)ClassCreator.StaticObjects[_objid_]; else obj.ColorType = null;
					}
					else if(br.ContainReadObject(hash_id)) obj.ColorType = (clColorType)br.GetReadObject(hash_id); else {
					obj.ColorType = ClassCreator.Create(br.ReadString()) as clColorType; 
					if(obj.ColorType != null) {
					br.AddToReadObject(hash_id, obj.ColorType);
					obj.ColorType.DeserializeBinVersionSafe(br);
					}}};
			ReadField[Utils.GetHash("RGB","string")] = ReadField[Utils.GetHash(5927627363741346040L, 4L)] = (GBufferReader br, clColor obj) =>
				{
					obj.RGB = br.ReadString();
				};
			ReadField[Utils.GetHash("AdditionalRGB","string")] = ReadField[Utils.GetHash(829571799886360510L, 4L)] = (GBufferReader br, clColor obj) =>
				{
					obj.AdditionalRGB = br.ReadString();
				};
			ReadField[Utils.GetHash("Possibility","int")] = ReadField[Utils.GetHash(4486494668025996720L, 1L)] = (GBufferReader br, clColor obj) =>
				{
					obj.Possibility = br.ReadInt32();
				};
			ReadField[Utils.GetHash("FemalePossChange","int")] = ReadField[Utils.GetHash(7891216000926853052L, 1L)] = (GBufferReader br, clColor obj) =>
				{
					obj.FemalePossChange = br.ReadInt32();
				};
		}

		public clColorType ColorType = null;
		public string RGB="";
		public string AdditionalRGB="";
		public int Possibility=100;
		public int FemalePossChange=0;

		public clColor()
		{
		#if (UNITY_5_3_OR_NEWER || UNITY_5_3 || UNITY_4_7 || UNITY_5_0 || UNITY_5_1 || UNITY_5_2 || UNITY_5_3_0 || UNITY_5_3_1 || UNITY_5_3_2 || UNITY_5_3_3 || UNITY_5_3_4 || UNITY_5_3_5 || UNITY_5_3_6 || UNITY_5_3_7 || UNITY_5_3_8 || UNITY_5_3_9 || UNITY_5_4_OR_NEWER || UNITY_5 || UNITY_5_4 || UNITY_5_5 || UNITY_5_6 || UNITY_5_7 || UNITY_5_8 || UNITY_5_9)
		#else
			if(OnObjectCreated != null) OnObjectCreated(this);
		#endif	
		}
		
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)		{
			base.GetAbilityFieldList(list, goInDeep);

		}
		
		~clColor()
		{
		}
		
		public void CopyFrom(clColor obj)
		{
			if(obj == null) return;
			this.ID = obj.ID;		
			this.AbItems = obj.AbItems;		
			this.ColorType = obj.ColorType;		
			this.RGB = obj.RGB;		
			this.AdditionalRGB = obj.AdditionalRGB;		
			this.Possibility = obj.Possibility;		
			this.FemalePossChange = obj.FemalePossChange;		
}

		public clColor(clColor obj)
		{
			if(obj == null) return;
			ID = Uin.NewUIN;
			if(obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for(int i=0;i<obj.AbItems.Count; i++)
				{
					if(obj.AbItems[i] != null)
					{
						
						if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else AbItems.Add(null);
				}
			}
			else AbItems = null;
			
			if(obj.ColorType != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.ColorType.Static_ObjectID))
				{
					ColorType = obj.ColorType;
				}
				else
				{
					ColorType = obj.ColorType;
				}
			}
			else ColorType = null;
			RGB = obj.RGB;
			AdditionalRGB = obj.AdditionalRGB;
			Possibility = obj.Possibility;
			FemalePossChange = obj.FemalePossChange;
		}
		
		public override void Clear()
		{
	    if(ColorType != null) ColorType.Clear();
			RGB="";
			AdditionalRGB="";
			Possibility=0;
			FemalePossChange=0;
			base.Clear();		}
		
		public clColor Clone()
		{
			return new clColor(this);
		}
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clColor");
			bw.Write((Int64)ID);//1
			if(AbItems == null) bw.Write((Int32)(-1)); else
			{
			bw.Write((Int32)AbItems.Count);//2
			for(int i=0;i<AbItems.Count;i++)
			   {  if(AbItems[i] == null) bw.Write((Int32)(-1)); else
				if(AbItems[i].Static_ObjectID != 0)
				{
					bw.Write((Int32)(-2));
					bw.Write((Int64)AbItems[i].Static_ObjectID);
				}
				else
				{
					var hashID = AbItems[i].HashID;
					bw.Write((Int32)hashID);
				 if(!bw.ContainSavedObject(hashID))
				  {
					bw.AddToSaveObject(hashID);
						AbItems[i].SerializeBin(bw);
		}}}}if(ColorType == null) bw.Write((Int32)(-1)); else
				if(ColorType.Static_ObjectID != 0)
				{
					bw.Write((Int32)(-2));
					bw.Write((Int64)ColorType.Static_ObjectID);
				}
				else
				{
					var hashID = ColorType.HashID;
					bw.Write((Int32)hashID);
				 if(!bw.ContainSavedObject(hashID))
				  {
					bw.AddToSaveObject(hashID);
					ColorType.SerializeBin(bw);
				}}
			bw.Write((String)RGB);
			bw.Write((String)AdditionalRGB);
			bw.Write((Int32)Possibility);
			bw.Write((Int32)FemalePossChange);
	}
		
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBinVersionSafe(GBufferWriter bw)				
		{	
			bw.Write("clColor"); 			  //1 имя класса
			bw.Write((Int32)7);				  //2 кол-во полей
			bw.Write(Utils.GetHash(3567536618255688389L, 8L)); //long //3 hash field name
			bw.Write(Utils.GetHash("ID","long")); //3 hash field name //4 hash field type
			int _p1_ = bw.Position;
			bw.Write((int)_p1_); //5 размер поля в байтах (для пропуска)
			bw.Write((Int64)ID);
			int _p2_ = bw.Position;
			bw.Position = _p1_;
            bw.Write((int)_p2_); //6 заполнение размера поля в байтах (для пропуска)
            bw.Position = _p2_;
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L)); //List<clAbilityItem> //3 hash field name
			bw.Write(Utils.GetHash("AbItems","List<clAbilityItem>")); //3 hash field name //4 hash field type
			_p1_ = bw.Position;
			bw.Write((int)_p1_); //5 размер поля в байтах (для пропуска)
			if(AbItems == null) bw.Write((Int32)(-1)); else
			{
			bw.Write((Int32)AbItems.Count);//2
			for(int i=0;i<AbItems.Count;i++)
			   {  if(AbItems[i] == null) bw.Write((Int32)(-1)); else
				if(AbItems[i].Static_ObjectID != 0)
				{
					bw.Write((Int32)(-2));
					bw.Write((Int64)AbItems[i].Static_ObjectID);
				}
				else
				{
					var hashID = AbItems[i].HashID;
					bw.Write((Int32)hashID);
				 if(!bw.ContainSavedObject(hashID))
				  {
					bw.AddToSaveObject(hashID);
						AbItems[i].SerializeBinVersionSafe(bw);
		}}}}			
			_p2_ = bw.Position;
			bw.Position = _p1_;
            bw.Write((int)_p2_); //6 заполнение размера поля в байтах (для пропуска)
            bw.Position = _p2_;
            bw.Write(Utils.GetHash(3315541385247553095L, 36920856341652507L)); //clColorType //3 hash field name
			bw.Write(Utils.GetHash("ColorType","clColorType")); //3 hash field name //4 hash field type
			_p1_ = bw.Position;
			bw.Write((int)_p1_); //5 размер поля в байтах (для пропуска)
			if(ColorType == null) bw.Write((Int32)(-1)); else
				if(ColorType.Static_ObjectID != 0)
				{
					bw.Write((Int32)(-2));
					bw.Write((Int64)ColorType.Static_ObjectID);
				}
				else
				{
					var hashID = ColorType.HashID;
					bw.Write((Int32)hashID);
				 if(!bw.ContainSavedObject(hashID))
				  {
					bw.AddToSaveObject(hashID);
					ColorType.SerializeBinVersionSafe(bw);
				}}			
			_p2_ = bw.Position;
			bw.Position = _p1_;
            bw.Write((int)_p2_); //6 заполнение размера поля в байтах (для пропуска)
            bw.Position = _p2_;
            bw.Write(Utils.GetHash(5927627363741346040L, 4L)); //string //3 hash field name
			bw.Write(Utils.GetHash("RGB","string")); //3 hash field name //4 hash field type
			_p1_ = bw.Position;
			bw.Write((int)_p1_); //5 размер поля в байтах (для пропуска)
			bw.Write((String)RGB);
			_p2_ = bw.Position;
			bw.Position = _p1_;
            bw.Write((int)_p2_); //6 заполнение размера поля в байтах (для пропуска)
            bw.Position = _p2_;
            bw.Write(Utils.GetHash(829571799886360510L, 4L)); //string //3 hash field name
			bw.Write(Utils.GetHash("AdditionalRGB","string")); //3 hash field name //4 hash field type
			_p1_ = bw.Position;
			bw.Write((int)_p1_); //5 размер поля в байтах (для пропуска)
			bw.Write((String)AdditionalRGB);
			_p2_ = bw.Position;
			bw.Position = _p1_;
            bw.Write((int)_p2_); //6 заполнение размера поля в байтах (для пропуска)
            bw.Position = _p2_;
            bw.Write(Utils.GetHash(4486494668025996720L, 1L)); //int //3 hash field name
			bw.Write(Utils.GetHash("Possibility","int")); //3 hash field name //4 hash field type
			_p1_ = bw.Position;
			bw.Write((int)_p1_); //5 размер поля в байтах (для пропуска)
			bw.Write((Int32)Possibility);
			_p2_ = bw.Position;
			bw.Position = _p1_;
            bw.Write((int)_p2_); //6 заполнение размера поля в байтах (для пропуска)
            bw.Position = _p2_;
            bw.Write(Utils.GetHash(7891216000926853052L, 1L)); //int //3 hash field name
			bw.Write(Utils.GetHash("FemalePossChange","int")); //3 hash field name //4 hash field type
			_p1_ = bw.Position;
			bw.Write((int)_p1_); //5 размер поля в байтах (для пропуска)
			bw.Write((Int32)FemalePossChange);
			_p2_ = bw.Position;
			bw.Position = _p1_;
            bw.Write((int)_p2_); //6 заполнение размера поля в байтах (для пропуска)
            bw.Position = _p2_;			    
		}
	public override void DeserializeFromBinFile(string fileName)
	{
		if(File.Exists(fileName))
		{
			this.DeserializeBin(File.ReadAllBytes(fileName));
		}
	}
	public override void DeserializeFromBinFileZip(string fileName)
	{
		if(File.Exists(fileName))
		{
			this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	}
	public override void DeserializeBin(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			this.DeserializeBin(br);
		}
	}
	public override void DeserializeBinZip(byte[] data)
	{
		var data2 =Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(data2, 0))
		{
			br.ReadString();
			this.DeserializeBin(br);
		}
	}
	public override void DeserializeBin(GBufferReader br)
	{
    	Int32 hash_id = 0;
    	Int32 cnt = 0;
		ID = br.ReadInt64();
		cnt = br.ReadInt32();
		if(cnt==-1) AbItems = null; else {
		AbItems = new List<clAbilityItem>(); 
		for(int _i_=0;_i_<cnt;_i_++){
		hash_id = br.ReadInt32();
		if(hash_id==-1) AbItems.Add(null); else if(hash_id==-2) {
					Int64 _objid_= br.ReadInt64();
					if(_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[_objid_]); else AbItems.Add(null);
					}
					else if(br.ContainReadObject(hash_id)) AbItems.Add((clAbilityItem)br.GetReadObject(hash_id)); else {
						var __item__ = ClassCreator.Create(br.ReadString()) as clAbilityItem; 
						if(__item__ != null) {
						br.AddToReadObject(hash_id, __item__);
						__item__.DeserializeBin(br);
						}
						AbItems.Add(__item__);
						}}}hash_id = br.ReadInt32();
		if(hash_id==-1) ColorType = null; else if(hash_id==-2) {
					Int64 _objid_= br.ReadInt64();
					if(_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_)) ColorType = (clColorType)ClassCreator.StaticObjects[_objid_]; else ColorType = null;
					}
					else if(br.ContainReadObject(hash_id)) ColorType = (clColorType)br.GetReadObject(hash_id); else {
					ColorType = ClassCreator.Create(br.ReadString()) as clColorType; 
					if(ColorType != null) {
					br.AddToReadObject(hash_id, ColorType);
					ColorType.DeserializeBin(br);
					}}RGB = br.ReadString();
		AdditionalRGB = br.ReadString();
		Possibility = br.ReadInt32();
		FemalePossChange = br.ReadInt32();
	}

		public static clColor DeserializeObject(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clColor.DeserializeObject(br);
			}
		}
		public static clColor DeserializeObject(GBufferReader br)
		{
			clColor obj = new clColor();
			obj.DeserializeBin(br);
			return obj;
		}	
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;			
			try
			{
				Int32 FieldCount = br.ReadInt32();	
				for (int _f_ = 0; _f_ < FieldCount; _f_++)
					this.DeserializeFieldVersionSafe(br);							
			}
			catch (Exception e)
			{
				res = false;
				Error.AddError(e.Message, "");
			}	
			return res;
		}
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			String field_hash = br.ReadString();
			String field_name = br.ReadString();
			int ItemSize = br.ReadInt32();
			if(ReadField.ContainsKey(field_hash)) ReadField[field_hash](br, this); else {
			Error.AddError("DeserializeBinVersionSafe: HashID clColor." + field_name + " not found. Try load by hashName...", "");
			if(ReadField.ContainsKey(field_name)) ReadField[field_name](br, this); else {
			Error.AddError("DeserializeBinVersionSafe: HashName clColor." + field_name + " not found. Goto next field.", "");
			br.Position = ItemSize;}
			}
		}	
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				this.DeserializeBinVersionSafe(br);
			}
		}		
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			var data2 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data2, 0))
			{
				br.ReadString();
				this.DeserializeBinVersionSafe(br);
			}
		}				
		public static clColor DeserializeObjectVersionSafe(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clColor.DeserializeObjectVersionSafe(br);
			}
		}
		public static clColor DeserializeObjectVersionSafe(GBufferReader br)
		{
			clColor obj = new clColor();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			if (ID != (Int64)0) pc.IncMax(1);
			if(AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0;i<AbItems.Count; i++)
				{
					if(AbItems[i] != null)
					{
						if(AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if(ColorType != null)
			{
				if(ColorType.clColorType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if(!pc.ObjSet.Contains(ColorType.GetHashCode()))
					{
						pc.ObjSet.Add(ColorType.GetHashCode());
						ColorType.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (RGB != "") pc.IncMax(1);
			if (AdditionalRGB != "") pc.IncMax(1);
			if (Possibility != (Int32)0) pc.IncMax(1);
			if (FemalePossChange != (Int32)0) pc.IncMax(1);
			pc.MaxValue += 1;
		}
		public override void Save(string fileName, ProgressCalc prg = null)
		{
		    if(prg != null) this.CalcMaxSize(prg);
			byte[] buff = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
			    Save(fs, "clColor", "42C329AD35C00617", ((uint)this.GetHashCode()).ToString(), "");
				buff = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buff);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
		    if(prg != null) this.CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
			    Save(fs, "clColor", "42C329AD35C00617", ((uint)this.GetHashCode()).ToString(), "");
			}
		}
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "42C329AD35C00617", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != (Int64)0)
			{
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			}
			if(AbItems != null)
			{
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for(int i=0;i<AbItems.Count; i++)
				{
					if(AbItems[i] != null)
					{
						if(AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" +i+"]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" +i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "AbItems[" +i+"]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "AbItems[" +i+"]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if(ColorType != null)
			{
				if(ColorType.clColorType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "ColorType", ClassID = "00832B52BF0C241B", FieldType = "Class", FieldID = "2E032B52C9C97647", StaticID = ColorType.clColorType_ObjectID.ToString() });
				}
				else
				{
					if(!fs.ObjSet.Contains(ColorType.GetHashCode()))
					{
						fs.ObjSet.Add(ColorType.GetHashCode());
						ColorType.Save(fs, "ColorType", "2E032B52C9C97647", ((uint)ColorType.GetHashCode()).ToString(), "");
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "ColorType", Hash = ((uint)ColorType.GetHashCode()).ToString(), ClassID = "00832B52BF0C241B", FieldType = "Class", FieldID = "2E032B52C9C97647"  });
					}
				}
			}
			if (!string.IsNullOrEmpty(RGB))
			{
				fs.Write(new FSItem('P') { Name = "RGB", FieldType = "String", FieldID = "524329AE70B028F8", Value = RGB.ToString() });
			}
			if (!string.IsNullOrEmpty(AdditionalRGB))
			{
				fs.Write(new FSItem('P') { Name = "AdditionalRGB", FieldType = "String", FieldID = "0B833B281FE86FBE", Value = AdditionalRGB.ToString() });
			}
			if (Possibility != (Int32)0)
			{
				fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "3E433B214E5FA5B0", Value = Possibility.ToString() });
			}
			if (FemalePossChange != (Int32)0)
			{
				fs.Write(new FSItem('P') { Name = "FemalePossChange", FieldType = "Int", FieldID = "6D833B24B51FA7BC", Value = FemalePossChange.ToString() });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				byte[] buff = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(buff, prg))
				  this.Load(fs);
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				  this.Load(fs);
			}
		}
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "31826FA7165422C5":
						{
							if(item.FieldType == "Long")
							{
              					if(item.Mode=='E' && item.FieldID == "31826FA7165422C5" ) {continue;}
							ID = item.AsLong();							
							}
							else
							{
              					if(item.Mode!='E' || item.Mode=='E' && item.FieldID != "31826FA7165422C5" ) {do{ item = sr.Read();} while(!((item.Mode=='E' && item.FieldID=="31826FA7165422C5") || sr.EndFile

 ));}
							}
						}
						break;
					case "1759FEC925AAF072": //AbItems
						{
						FSItem fsb = item;
														
								if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
								{
					fsb = sr.Read(); //{
					int count;
					int.TryParse(fsb.Value, out count);
					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for(int i=0; i<count; i++)
					{
						item = sr.Read(); //P || O
						
						if(item.Mode=='E' && item.FieldID == "1759FEC925AAF072" ) break; //count > list.Length

						long staticID = 0;
						uint hashID=0;
						clAbilityItem value = null;
						
						if (!String.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) value = (clAbilityItem)ClassCreator.StaticObjects[staticID]; 
						else
						{
							if (!String.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hashID);
							if(hashID != 0 && sr.Exists(hashID)) value = (clAbilityItem)sr.Objects[hashID];
							else if(item.Mode != 'P') 
							{
									value = new clAbilityItem();
									if(hashID != 0) sr.Objects[hashID] = value;
									value.Load(sr);						
							}
						}
						AbItems[i] = value;
					}
								}
								
					if(item.Mode=='E' && item.FieldID == "1759FEC925AAF072" ) {continue;}
					if(item.Mode!='E' || item.Mode=='E' && item.FieldID != "1759FEC925AAF072" )
						{do{ item = sr.Read();} while(!((item.Mode=='E' && item.FieldID=="1759FEC925AAF072") || sr.EndFile

 ));}
					}
						break;
					case "2E032B52C9C97647":
						{
							FSItem fsb = item;
						if (item.FieldType=="Class" && item.ClassID == "00832B52BF0C241B")
							{
							long staticID = 0;
							uint hashID = 0;
							clColorType value = null;

							if(fsb.Mode=='E' && fsb.FieldID == "2E032B52C9C97647" ) {continue;}
									
							if (!String.IsNullOrEmpty(fsb.StaticID) && fsb.StaticID != "0") long.TryParse(fsb.StaticID, out staticID);
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) value = (clColorType)ClassCreator.StaticObjects[staticID]; 
							else
							{
								if (!String.IsNullOrEmpty(fsb.Hash) && fsb.Hash != "0") uint.TryParse(fsb.Hash, out hashID);
								if(hashID != 0 && sr.Exists(hashID)) value = (clColorType)sr.Objects[hashID];
								else if(fsb.Mode != 'P') 
								{
										value = new clColorType();
										if(hashID != 0) sr.Objects[hashID] = value;
										value.Load(sr);							
								}
							}
							ColorType = value;
							}

					else {
					if(item.Mode=='E' && item.FieldID == "2E032B52C9C97647" ) {continue;}
					if(item.Mode!='E' || item.Mode=='E' && item.FieldID != "2E032B52C9C97647" )
						{do{ item = sr.Read();} while(!((item.Mode=='E' && item.FieldID=="2E032B52C9C97647") || sr.EndFile

 ));}}}
						break;
					case "524329AE70B028F8":
						{
							if(item.FieldType == "String")
							{
              					if(item.Mode=='E' && item.FieldID == "524329AE70B028F8" ) {continue;}
							RGB = item.AsString();							
							}
							else
							{
              					if(item.Mode!='E' || item.Mode=='E' && item.FieldID != "524329AE70B028F8" ) {do{ item = sr.Read();} while(!((item.Mode=='E' && item.FieldID=="524329AE70B028F8") || sr.EndFile

 ));}
							}
						}
						break;
					case "0B833B281FE86FBE":
						{
							if(item.FieldType == "String")
							{
              					if(item.Mode=='E' && item.FieldID == "0B833B281FE86FBE" ) {continue;}
							AdditionalRGB = item.AsString();							
							}
							else
							{
              					if(item.Mode!='E' || item.Mode=='E' && item.FieldID != "0B833B281FE86FBE" ) {do{ item = sr.Read();} while(!((item.Mode=='E' && item.FieldID=="0B833B281FE86FBE") || sr.EndFile

 ));}
							}
						}
						break;
					case "3E433B214E5FA5B0":
						{
							if(item.FieldType == "Int")
							{
              					if(item.Mode=='E' && item.FieldID == "3E433B214E5FA5B0" ) {continue;}
							Possibility = item.AsInt();							
							}
							else
							{
              					if(item.Mode!='E' || item.Mode=='E' && item.FieldID != "3E433B214E5FA5B0" ) {do{ item = sr.Read();} while(!((item.Mode=='E' && item.FieldID=="3E433B214E5FA5B0") || sr.EndFile

 ));}
							}
						}
						break;
					case "6D833B24B51FA7BC":
						{
							if(item.FieldType == "Int")
							{
              					if(item.Mode=='E' && item.FieldID == "6D833B24B51FA7BC" ) {continue;}
							FemalePossChange = item.AsInt();							
							}
							else
							{
              					if(item.Mode!='E' || item.Mode=='E' && item.FieldID != "6D833B24B51FA7BC" ) {do{ item = sr.Read();} while(!((item.Mode=='E' && item.FieldID=="6D833B24B51FA7BC") || sr.EndFile

 ));}
							}
						}
						break;
				}
			}
		}
		
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("clColor");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0) this.LoadMod(item);
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
		}
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null) return;

			Int32 count = 0;
			Int64 staticObjectId = 0;
			ReadItem subobj = null;
			ReadItem subobj_list = null;
			if(sr.Exists("ID"))
			{
				ID = (Int64)sr.ReadInt64("ID");
			}
			subobj_list = sr.ReadObject("AbItems");
			if(subobj_list != null)
			{
				foreach(var kv in subobj_list.Fields)
				{
				Int64 idStatic = 0;
					if(kv.Value.Exists("StaticObjectID")) idStatic = (Int64)kv.Value.ReadInt64("StaticObjectID");
				if (idStatic != 0)
				{
					clAbilityItem obj = null;
					foreach(var o in AbItems)
					{
						if(o != null && o.Static_ObjectID == idStatic)
						{
							obj = o;
							break;
						}
					}
				
					if(obj != null)
					{
						obj.LoadMod(kv.Value);
					}
					else
					{
					if(sr.Exists("AbItems"))
					{
						obj = new clAbilityItem();
						obj.LoadMod(kv.Value);
						AbItems.Add((clAbilityItem)obj);
						if(kv.Value.Exists("StaticObjectID"))	
						{
							obj.clAbilityItem_ObjectID = kv.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = (clAbilityItem)obj;
							ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = (clAbilityItem)obj;
						}
					}
					}
				}
				}
			}
			if(sr.Exists("ColorType"))
			{
				subobj = sr.ReadObject("ColorType");
				if(subobj != null)
				{
				  if(subobj.Exists("ValueID"))
				  {
				    Int64 idStatic = subobj.ReadInt64("ValueID");
						if(idStatic != 0 && ClassCreator.AllStaticObjects.ContainsKey(idStatic)) ColorType = (clColorType)ClassCreator.AllStaticObjects[idStatic];
				  }
				  else
				  {
					ColorType.LoadMod(subobj);
				  }
				}
			}
			
			if(sr.Exists("RGB"))
			{
				RGB = (string)sr.ReadString("RGB");
			}
			if(sr.Exists("AdditionalRGB"))
			{
				AdditionalRGB = (string)sr.ReadString("AdditionalRGB");
			}
			if(sr.Exists("Possibility"))
			{
				Possibility = (Int32)sr.ReadInt32("Possibility");
			}
			if(sr.Exists("FemalePossChange"))
			{
				FemalePossChange = (Int32)sr.ReadInt32("FemalePossChange");
			}
		}
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("clColor");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0) this.InitMod(item);
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
		}
		public override void InitMod(ReadItem sr)
		{
			if(sr == null) return;

			Int32 count = 0;
			Int64 staticObjectId = 0;
			ReadItem subobj = null;
			ReadItem subobj_list = null;
			subobj_list = sr.ReadObject("AbItems");
			if(subobj_list != null)
			{
				foreach(var kv in subobj_list.Fields)
				{
				Int64 idStatic = 0;
					if(kv.Value.Exists("StaticObjectID")) idStatic = (Int64)kv.Value.ReadInt64("StaticObjectID");
				if (idStatic != 0)
				{
					clAbilityItem obj = null;
					foreach(var o in AbItems)
					{
						if(o != null && o.Static_ObjectID == idStatic)
						{
							obj = o;
							break;
						}
					}
				
					if(obj != null)
					{
						obj.InitMod(kv.Value);
					}
				}
				}
			}
			if(sr.Exists("ColorType"))
			{
				subobj = sr.ReadObject("ColorType");
				if(subobj != null)
				{
				  if(subobj.Exists("ValueID"))
				  {
				    Int64 idStatic = subobj.ReadInt64("ValueID");
						if(idStatic != 0 && ClassCreator.AllStaticObjects.ContainsKey(idStatic)) ColorType = (clColorType)ClassCreator.AllStaticObjects[idStatic];
				  }

				}
			}
			
		}

		public override string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "clColor";
			using (GStringWriter sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "clColor";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 4810734650869679639L);
			sw.WriteField("ID", ID);
			if(AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
			for(int i=0;i<AbItems.Count; i++)
			   {
				if(AbItems[i] != null)
				{
					if(AbItems[i].clAbilityItem_ObjectID != 0)
					{
						sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
					}
					else
					{
						sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
						if(!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							AbItems[i].Serialize(sw, "AbItems[" + i + "]");
						   sw.ObjSet.Add(AbItems[i].GetHashCode());
						}
					}
				}
			}
				sw.WriteEndObject("AbItems");
			}
			if(ColorType != null)
			{
				if(ColorType.clColorType_ObjectID != 0)
				{
			sw.WriteField("ColorType.ObjectID", ColorType.clColorType_ObjectID);
				}
				else
				{
			sw.WriteField("ColorType.Hash", ColorType.GetHashCode());
						if(!sw.ObjSet.Contains(ColorType.GetHashCode()))
						{
							ColorType.Serialize(sw, "ColorType");
						   sw.ObjSet.Add(ColorType.GetHashCode());
						}
				}
			}
			sw.WriteField("RGB", RGB);
			sw.WriteField("AdditionalRGB", AdditionalRGB);
			sw.WriteField("Possibility", Possibility);
			sw.WriteField("FemalePossChange", FemalePossChange);
			sw.WriteEndObject(tag_name);
		}

		public static clColor Deserialize(string data, string tag_name, bool isStatic=false)

		{
			if(tag_name == "") tag_name = "clColor";
		    using (GStringReader sr = new GStringReader(data))
		    if(sr.RootObject != null) {
		    	ReadItem item = sr.RootObject.ReadObject(tag_name);
		    	try{		    		
		    		if (item != null && item.Fields != null && item.Fields.Count > 0) {		    			
		    			clColor res = new clColor();
		    	        long ClsId = item.ReadInt64("ClassID");
		    	        if(ClsId == 4810734650869679639L) res.Deserialize(item, isStatic);
		    			return res;        
		    			
		    		}
		    	}
		    	catch(Exception e){ throw e;}
		    	finally{ sr.RootObject.Free();}		        
		    }
		    	
		    return null;
		}

		public override void Deserialize(ReadItem sr, bool isStatic=false)
		{
			AbItems = new List<clAbilityItem>();
			ColorType = null;

			if(sr != null)
			{
			Int32 HashID = 0;
			Int64 ObjectID = 0;
			ReadItem subobj = null;
			
			if(sr.Exists("StaticObjectID") & isStatic)
			{
				clColor_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clColor_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clColor_ObjectID)) ClassCreator.AllStaticObjects[clColor_ObjectID] = this;
			}

				ID = (Int64)sr.ReadInt64("ID");
				subobj = sr.ReadObject("AbItems");
			if(subobj != null)
			{
				Int32 count = subobj.ReadInt32("Count");
				AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
				for(int i=0;i<count;i++)
				{
					if (subobj.Exists("AbItems[" + i + "].ObjectID"))
					{
						ObjectID = subobj.ReadInt64("AbItems[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[ObjectID];
					}
					else if (subobj.Exists("AbItems[" + i + "]") || subobj.Exists("AbItems[" + i + "].Hash"))
					{
						HashID = subobj.ReadInt32("AbItems[" + i + "].Hash");
						if(HashID != 0 && subobj.StringReader.Exists(HashID)) 
						{
							AbItems[i] = (clAbilityItem)subobj.StringReader.Objects[HashID];
						}
						else
						{
							AbItems[i] = new clAbilityItem();
							ReadItem res = subobj.ReadObject("AbItems[" + i + "]");
							AbItems[i].Deserialize(res, isStatic);
							if(HashID != 0) subobj.StringReader.Objects[HashID] = AbItems[i];
						}
					}

				}
			}
				if (sr.Exists("ColorType.ObjectID"))
				{
					ObjectID = sr.ReadInt64("ColorType.ObjectID");
					if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) ColorType = (clColorType)ClassCreator.StaticObjects[ObjectID];
				}
				else if (sr.Exists("ColorType") || sr.Exists("ColorType.Hash")) 
				{
					HashID = sr.ReadInt32("ColorType.Hash");
					if(HashID != 0 && sr.StringReader.Exists(HashID)) 
					{
						ColorType = (clColorType)sr.StringReader.Objects[HashID];
					}
					else
					{
						ColorType = new clColorType();
						ReadItem res = sr.ReadObject("ColorType");
						ColorType.Deserialize(res, isStatic);
						if(HashID != 0) sr.StringReader.Objects[HashID] = ColorType;
					}
				}
				RGB = (string)sr.ReadString("RGB");
				AdditionalRGB = (string)sr.ReadString("AdditionalRGB");
				Possibility = (Int32)sr.ReadInt32("Possibility");
				FemalePossChange = (Int32)sr.ReadInt32("FemalePossChange");
			}		}
	}
}
