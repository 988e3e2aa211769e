//This file generated automatically!

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
	public partial class clCoordinatesList : ISerializeBin
	{
		#region Save

		/// <summary>
		/// Counts progress steps in the same order that Save writes items, so the ProgressCalc
		/// maximum matches the writes. It counts the start and end items, two for the Coords header
		/// and Count, one per element and one for the list end. An element whose hash is seen for
		/// the first time recurses into its own count instead. Example: two static elements give 1
		/// + 2 + 2 + 1 + 1 = 7.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Coords != null)
			{
				pc.IncMax();
				pc.IncMax();
				for(int i=0; i<Coords.Count; i++)
				{
					if(Coords[i] != null)
					{
						if (Coords[i].clCoordinates_ObjectID != 0)//Static Object
						{
							pc.IncMax();
						}
						else
						{
							// pc.ObjSet tracks element hashes, so a shared element is counted in
							// full only the first time. Later occurrences count as one reference
							// item, which matches what Save writes for them.
							if (!pc.ObjSet.Contains(Coords[i].GetHashCode()))
							{
								pc.ObjSet.Add(Coords[i].GetHashCode());
								Coords[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			pc.MaxValue++;
		}
		
		/// <summary>
		/// Builds the whole item stream in memory, then writes it to the file in one call. If prg
		/// is given, its maximum is computed first so that progress covers every item written.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// Root call. The hash comes from GetHashCode, which returns HashID, and is cast to
				// UInt32 so a negative value prints as unsigned.
				Save (fs, "clCoordinatesList", "65C2DF365D722E36", ((UInt32)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		
		/// <summary>
		/// Same as Save, but the FileStringSaver is given the file name and writes to it itself.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save (fs, "clCoordinatesList", "65C2DF365D722E36", ((UInt32)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' start item, the Coords block, then an 'E' end item carrying objID. A
		/// non-empty objID adds class and field identifiers to the start item. Nested elements are
		/// saved with objID "", so their start item holds only the name, key and hash.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "65C2DF365D722E36", FieldID = objID,
					KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});

			#region Coords
			if(Coords != null)
			{
				// The Coords block opens with the list metadata that Load checks (ListType,
				// FieldType, ClassID), followed by a Count item.
				fs.Write(new FSItem('O'){Name = "Coords", FieldID = "0DC2DF36631AB04F", ListType = "List", FieldType = "Class", ClassID = "5E02C77BDF6022D5", Hash = ((UInt32)Coords.GetHashCode()).ToString()});//{991600292658851919, 6774196124361171669
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = Coords.Count.ToString()});
				for(int i=0; i<Coords.Count; i++)
				{
					if (Coords[i] != null)
					{
						// Each element becomes one entry: a StaticID reference for a static
						// object, a full nested save on the first sighting of its hash, a
						// Hash-only item on later sightings, or Value "null". Example: [a, a,
						// null] writes a in full as Coords[0], Coords[1] with only a's hash, and
						// Coords[2] as null.
						if (Coords[i].clCoordinates_ObjectID != 0)
							fs.Write(new FSItem('P'){Name = "Coords["+i+"]", StaticID = Coords[i].clCoordinates_ObjectID.ToString()});//Static Object
						else
						{
							if (!fs.ObjSet.Contains(Coords[i].GetHashCode()))
							{
								fs.ObjSet.Add(Coords[i].GetHashCode());
								Coords[i].Save(fs, "Coords["+i+"]", "", ((UInt32)Coords[i].GetHashCode()).ToString());
							}
							else
								fs.Write(new FSItem('P'){Name = "Coords["+i+"]", Hash = ((UInt32)Coords[i].GetHashCode()).ToString()});
						}
					}
					else
						fs.Write(new FSItem('P'){Name = "Coords["+i+"]", Value = "null"});
				}
				// The FieldID on this end item is what Load looks for when it reads ahead to the
				// end of Coords.
				fs.Write(new FSItem('E'){Name = "Coords", FieldID = "0DC2DF36631AB04F"});//{991600292658851919, 6774196124361171669
			}
			#endregion
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}
		
		#endregion

		#region Load
		
		/// <summary>
		/// Does nothing when the file is missing. Otherwise it reads all bytes and parses them from
		/// memory.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		}
		
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Reads items until an 'E' item or the end of the stream, and dispatches each item by
		/// FieldID. An item with an unknown FieldID matches no case and is passed over. Returning
		/// on 'E' consumes this object's end item, so a nested element's Load leaves the reader
		/// just past its own block.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsd = sr.Read();
				if (fsd.Mode == 'E')
					return; //Exit
				switch(fsd.FieldID)
				{
				#region Coords
				case "0DC2DF36631AB04F"://{991600292658851919, 6774196124361171669
					// If the metadata does not match, Coords is left untouched and the read-ahead
					// below discards the block.
					if (fsd.ListType == "List" && fsd.FieldType == "Class" && fsd.ClassID == "5E02C77BDF6022D5")
					{
						fsd = sr.Read();
						Int32 count;
						// A missing or unparsable count leaves count at 0, which gives an empty
						// list.
						Int32.TryParse(fsd.Value, out count);
						// Pre-sizes the list with nulls so each index can be assigned directly.
						// Slots that are not filled stay null.
						Coords = new List<clCoordinates>(new clCoordinates[count]);
						for(int i1=0; i1<count; i1++)
						{
							fsd = sr.Read();
							// Meeting the Coords end item before count entries have been read
							// stops the loop early, and the remaining slots stay null.
							if (fsd.Mode == 'E' && fsd.FieldID == "0DC2DF36631AB04F")//{991600292658851919, 6774196124361171669
								break;
							Int64 staticObjectID = 0;
							UInt32 hashCode = 0;
							clCoordinates tempObj = null;

							if (!string.IsNullOrEmpty(fsd.StaticID) && fsd.StaticID != "0")
								Int64.TryParse(fsd.StaticID, out staticObjectID);
							// Resolution order: a known static object by StaticID, then an
							// instance already loaded under the same hash in sr.Objects, then a
							// new object read from a nested 'O' block.
							if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
								tempObj = (clCoordinates)ClassCreator.StaticObjects[staticObjectID];
							else
							{
								if (!string.IsNullOrEmpty(fsd.Hash) && fsd.Hash != "0")
									UInt32.TryParse(fsd.Hash, out hashCode);
								if (hashCode != 0 && sr.Exists(hashCode))
									tempObj = (clCoordinates)sr.Objects[hashCode];
								else
								{
									// 'P' items, which are references or "null", never create
									// objects, so an unresolved reference leaves its slot null.
									if (fsd.Mode != 'P')//barrier to .Net 2, obj={} -> no save
									{
										tempObj = new clCoordinates();
										// The new object is registered before its contents are
										// read, so later references to the same hash, including
										// ones inside it, resolve to this instance.
										if (hashCode != 0)
											sr.Objects[hashCode] = tempObj;
										tempObj.Load(sr);
									}
								}
							}
							Coords[i1] = tempObj;
						}
					}
					// After a full loop, fsd holds the last item read rather than the Coords end,
					// so this reads forward until the end item. If the loop broke on that end
					// item, nothing more is read.
					if (fsd.Mode != 'E' || (fsd.Mode == 'E' && fsd.FieldID != "0DC2DF36631AB04F"))//{991600292658851919, 6774196124361171669
					{
						do
						{
							fsd = sr.Read();
						}
						while (!(fsd.Mode == 'E' && fsd.FieldID == "0DC2DF36631AB04F") && !sr.EndFile);//{991600292658851919, 6774196124361171669
					}
					break;
				#endregion
				}
			}
		}
		#endregion

		#region ModLoad
		/// <summary>
		/// Parses the text, finds the clCoordinatesList object and applies it as a modification.
		/// The root object is freed in finally, whether or not applying it throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clCoordinatesList");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							LoadMod(ri);
						}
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
		}

		/// <summary>
		/// Merges entries into the existing list by StaticObjectID. A matching element is updated
		/// in place; otherwise a new element is appended. Entries without a non-zero StaticObjectID
		/// are ignored.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;

			Int32 hashID = 0;
			Int64 staticID = 0;
			ReadItem riSC = null;

			#region Coords
			riSC = sr.ReadObject("Coords");
			if (riSC != null)//load fields
			{
				foreach(var item in riSC.Fields)
				{
					Int64 objID = 0;
					if (item.Value.Exists("StaticObjectID"))
						objID = item.Value.ReadInt64("StaticObjectID");
					if (objID != 0)
					{
						clCoordinates tempObj = null;
						// Coords is walked directly, so a null list will throw here. Null elements
						// are skipped.
						foreach (clCoordinates obj in Coords)
						{
							if (obj != null && obj.Static_ObjectID == objID)
							{
								tempObj = obj;
								break;
							}
						}
						if (tempObj != null)
						{
							tempObj.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("Coords"))
							{
								tempObj = new clCoordinates();
								tempObj.LoadMod(item.Value);
								Coords.Add(tempObj);
								if (item.Value.Exists("StaticObjectID"))
								{
									// The new element takes the entry's ID and is recorded in both
									// static-object tables, so later lookups by that ID find it.
									tempObj.clCoordinates_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tempObj.clCoordinates_ObjectID] = tempObj;
									ClassCreator.AllStaticObjects[tempObj.clCoordinates_ObjectID] = tempObj;
								}
							}
						}
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but it applies InitMod.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clCoordinatesList");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							InitMod(ri);
						}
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
		}

		/// <summary>
		/// Like LoadMod, but it only updates existing elements whose Static_ObjectID matches.
		/// Unmatched entries add nothing.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;

			Int32 hashID = 0;
			Int64 staticID = 0;
			ReadItem riSC = null;

			#region Coords
			riSC = sr.ReadObject("Coords");
			if (riSC != null)//init fields
			{
				foreach(var item in riSC.Fields)
				{
					Int64 objID = 0;
					if (item.Value.Exists("StaticObjectID"))
						objID = item.Value.ReadInt64("StaticObjectID");
					if (objID != 0)
					{
						clCoordinates tempObj = null;
						foreach (clCoordinates obj in Coords)
						{
							if (obj != null && obj.Static_ObjectID == objID)
							{
								tempObj = obj;
								break;
							}
						}
						if (tempObj != null)
						{
							tempObj.InitMod(item.Value);
						}
					}
				}
			}
			#endregion
		}

		#endregion
	}
}
