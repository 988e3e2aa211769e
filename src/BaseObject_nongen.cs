/*
 * Handles construction, copying and clearing of BaseObject. The parameterless constructor assigns
 * hashID and raises OnObjectCreated. The copy constructor does neither, so a copy receives its
 * HashID lazily on first read.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class BaseObject
    {
        public BaseObject()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated.Invoke(this);
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {

        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {

        }

        ~BaseObject()
        {

        }

        /// <summary>
        /// Copies the ID and shares the same AbItems list object, so changes to the list through
        /// either object affect both. A null source is ignored.
        /// </summary>
        public void CopyFrom(BaseObject obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
        }

        /// <summary>
        /// Produces a new ID. Items whose Static_ObjectID is registered in StaticObjects are
        /// shared, other items are copied through clAbilityItem's copy constructor, and null
        /// entries are kept so indexes match.
        /// </summary>
        public BaseObject(BaseObject obj)
        {
            if (obj == null) return;
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        this.AbItems.Add(null);
                }
            }
            else
                this.AbItems = null;
        }

        /// <summary>
        /// Empties the existing list in place rather than replacing it. Any object that shares the
        /// list through CopyFrom is emptied too.
        /// </summary>
        public virtual void Clear()
        {
            this.ID = 0;
            if (this.AbItems != null)
            {
                this.AbItems.Clear();
            }
        }

        /// <summary>
        /// Always returns a plain BaseObject, even when called on a subclass.
        /// </summary>
        public BaseObject Clone()
        {
            return new BaseObject(this);
        }

    }
}
