/*
 * Holds an avatar's outfit as one item per body category, plus a gender, and keeps that outfit
 * consistent as items, colours and gender change. Items, colour ranges and default or random items
 * all come from AvatarManager.Instance, and every item stored here is either a clone or a freshly
 * generated item. Colours are checked against the item's colour group and fall back to the group's
 * first colour, and the hair colour is mirrored onto the face item. Most public changes end by
 * invoking UpdateCallback, while the SetItemNoCallback overloads let ImportFromData apply many
 * changes and notify once. ExportToData and ImportFromData convert to and from the flat AvatarData
 * form.
 */
using System.Collections.Generic;
using System.Drawing;
using CommonTypes;

namespace Kingdoms
{
    public class AvatarContainer
    {
        /// <summary>
        /// The listener takes no arguments, so it must read the container's state itself after
        /// being called.
        /// </summary>
        public delegate void AvatarUpdateDelegate();
    
        /// <summary>
        /// Holds at most one item per category. GetItem adds a default entry whenever a category is
        /// missing, so even reads can grow this dictionary.
        /// </summary>
        public Dictionary<AvatarItemType, AvatarItem> Items = new Dictionary<AvatarItemType, AvatarItem>();
        public AvatarGender Gender;
        
        /// <summary>
        /// May be null. Every place that invokes it checks for null first.
        /// </summary>
        public AvatarUpdateDelegate UpdateCallback;
        
        /// Returns true if the value of Gender is set to either MALE or NONE
        /// Therefore, these should only be used if the list of Items has already been expanded to take copy only Items with the correct gender
        public bool male { get { return (Gender != AvatarGender.FEMALE); } }
        
        /// <summary>
        /// Stores a clone of newItem, so the caller's object never ends up in Items. If the
        /// category already holds an item, its colour carries over when it fits the new item's
        /// range. Otherwise the new item starts with the first colour of its own ColourRange.
        /// SetItemColour already invokes UpdateCallback, so listeners are notified twice per call.
        /// </summary>
        public void ChangeItem(AvatarItem newItem) {
            AvatarItem realItem = newItem.Clone();
            
            if(Items.ContainsKey(realItem.Category)) {
                
                // Runs before the new item replaces the old one, so the old colour is still
                // readable here; for a hair item this also recolours the face. For example, if the
                // old torso was blue and the new torso's group lacks blue, SetItemColour falls
                // back to that group's first colour.
                SetItemColour(realItem, Items[realItem.Category].ItemColor);
                Items[realItem.Category] = realItem;
            }
            else {
                // With no earlier item to inherit from, the first entry of ColourRange is the
                // starting colour. An empty range throws here.
                SetItemColour(realItem, realItem.ColourRange[0]);
                Items.Add(realItem.Category, realItem);
            }
            
            if(UpdateCallback != null) {
                UpdateCallback();
            }
        }
        
        /// <summary>
        /// The item is looked up for the current Gender, so a gender change must come before this
        /// call.
        /// </summary>
        public void ChangeItem(AvatarItemType cat, int id) {
            ChangeItem(AvatarManager.Instance.GetItem(cat, id, Gender));
        }
        
        /// <summary>
        /// Like ChangeItem, but it takes a saved colour and neither invokes UpdateCallback nor
        /// mirrors a hair colour onto the face. ImportFromData relies on this to colour the face
        /// itself and to notify only once.
        /// </summary>
        public void SetItemNoCallback(AvatarItemType cat, int id, Color newColour) {
            AvatarItem realItem = AvatarManager.Instance.GetItem(cat, id, Gender).Clone();
            
            realItem.ItemColor = newColour;
            Color[] range = AvatarManager.Instance.GetColourRange(realItem.ColourGroup);
            bool valid = false;
            
            foreach(Color colour in range) {
                if(colour == newColour) {
                    valid = true;
                    break;
                }
            }
            
            // A saved colour that is not in the item's group is replaced by the group's first
            // colour.
            if(!valid) {
                newColour = range[0];
            }
            
            realItem.ItemColor = newColour;            
            // Child items always take the parent's final colour.
            foreach(AvatarItem child in realItem.Children) {
                child.ItemColor = newColour;
            }
            
            // Replaces an existing entry instead of calling Add, which would throw on a duplicate
            // key.
            if(Items.ContainsKey(realItem.Category)) {
                Items[realItem.Category] = realItem;
            }
            else {
                Items.Add(realItem.Category, realItem);
            }
        }
        
        /// <summary>
        /// Works like the overload above but without a saved colour: the item and its children get
        /// the first colour of the group's range. ImportFromData uses it for FLOOR, for which
        /// AvatarData carries no colour.
        /// </summary>
        public void SetItemNoCallback(AvatarItemType cat, int id) {
            AvatarItem realItem = AvatarManager.Instance.GetItem(cat, id, Gender).Clone();
            
            Color[] range = AvatarManager.Instance.GetColourRange(realItem.ColourGroup);
            realItem.ItemColor = range[0];
            
            foreach(AvatarItem child in realItem.Children) {
                child.ItemColor = range[0];
            }
            
            if(Items.ContainsKey(realItem.Category)) {
                Items[realItem.Category] = realItem;
            }
            else {
                Items.Add(realItem.Category, realItem);
            }
        }
        
        /// <summary>
        /// Never reports a missing category to the caller. It logs the current content, builds an
        /// item with GenerateDefaultItem and stores it, so later calls return that same object. As
        /// a result, ExportToData and SetItemColour may add entries to Items.
        /// </summary>
        public AvatarItem GetItem(AvatarItemType category) {
            if(Items.ContainsKey(category)) {
                return Items[category];
            }
            

            OutputToLog();
            UniversalDebugLog.Log("Unable to get item for type, getting default " + category.ToString());
                
            AvatarItem defaultItem = AvatarManager.Instance.GenerateDefaultItem(category);
            Items.Add(category, defaultItem);
            return defaultItem;
        }
        
        /// <summary>
        /// Items whose ItemID is -1 skip the range check and leave their children untouched. Any
        /// other item gets the checked colour, and so do its children. UpdateCallback fires at the
        /// end even when no colour actually changed.
        /// </summary>
        public void SetItemColour(AvatarItem item, Color newColour) {
            if(item.ItemID != -1) {
                Color[] range = AvatarManager.Instance.GetColourRange(item.ColourGroup);
                bool valid = false;
                
                foreach(Color colour in range) {
                    if(colour == newColour) {
                        valid = true;
                        break;
                    }
                }
                
                if(!valid) {
                    newColour = range[0];
                }
                
                item.ItemColor = newColour;
                
                foreach(AvatarItem child in item.Children) {
                    child.ItemColor = newColour;
                }
            }
            else
                item.ItemColor = newColour;
            
            // The face gets exactly the colour the hair received, without a check against the
            // face's own colour group. If no face is held yet, GetItem creates a default one
            // first.
            if(item.Category == AvatarItemType.HAIR) {
                GetItem(AvatarItemType.FACE).ItemColor = newColour;
            }

            if (UpdateCallback != null) {
                UpdateCallback();
            }
        }
        
        /// <summary>
        /// Because this goes through GetItem, a missing category first gets a default item and that
        /// item is then coloured.
        /// </summary>
        public void SetItemColour(AvatarItemType category, Color itemColour) {
            AvatarItem item = GetItem(category);
            if(item != null) {
                SetItemColour(item, itemColour);
            }
        }

        /// <summary>
        /// MALE becomes FEMALE, and both FEMALE and NONE become MALE. Afterwards, each gendered
        /// item that does not match the new gender is swapped for the first entry of GetValidItems
        /// for its category. ChangeItem keeps the old colour where it fits.
        /// </summary>
        public void ToggleGender() {
            
            Gender = (Gender == AvatarGender.MALE ? AvatarGender.FEMALE : AvatarGender.MALE);
            
            // Replacements are collected first because ChangeItem writes to Items. Modifying a
            // Dictionary while enumerating its Values makes the enumeration throw
            // InvalidOperationException.
            List<AvatarItem> redefine = new List<AvatarItem>();
            
            foreach(AvatarItem item in Items.Values) {
                if(item.Gender != AvatarGender.NONE && item.Gender != Gender) {
                    redefine.Add(AvatarManager.Instance.GetValidItems(item.Category)[0]);
                }
            }
            
            foreach(AvatarItem item in redefine) {
                ChangeItem(item);
            }
            
            // Fires even when no item was replaced, so listeners always see the gender change.
            if(UpdateCallback != null) {
                UpdateCallback();
            }
        }
        
        /// <summary>
        /// Gender must be set first because every SetItemNoCallback call looks up items for the
        /// current Gender. FACE is given HairColour, so the face ends up matching the hair, as
        /// SetItemColour would make it. Listeners are notified once, at the end.
        /// </summary>
        public void ImportFromData(AvatarData oldData) {
            
            Gender = (oldData.male ? AvatarGender.MALE : AvatarGender.FEMALE);
            SetItemNoCallback (AvatarItemType.ARMS, oldData.arms, oldData.ArmsColour);
            SetItemNoCallback (AvatarItemType.FACE, oldData.face, oldData.HairColour);
            SetItemNoCallback (AvatarItemType.FEET, oldData.feet, oldData.FeetColour);
            SetItemNoCallback (AvatarItemType.FLOOR, oldData.floor);
            SetItemNoCallback (AvatarItemType.HAIR, oldData.hair, oldData.HairColour);
            SetItemNoCallback (AvatarItemType.HANDS, oldData.hands, oldData.HandsColour);
            SetItemNoCallback (AvatarItemType.HEAD, oldData.head, oldData.HeadColour);
            SetItemNoCallback (AvatarItemType.LEGS, oldData.legs, oldData.LegsColour);
            SetItemNoCallback (AvatarItemType.SHOULDERS, oldData.shoulder, oldData.ShouldersColour);
            SetItemNoCallback (AvatarItemType.TABARD, oldData.tabard, oldData.TabardColour);
            SetItemNoCallback (AvatarItemType.TORSO, oldData.torso, oldData.TorsoColour);
            SetItemNoCallback (AvatarItemType.WEAPON, oldData.weapon, oldData.WeaponColour);
            SetItemNoCallback (AvatarItemType.BODY, oldData.body, oldData.BodyColour);
            
            if (UpdateCallback != null) {
                UpdateCallback();
            }
        }
        
        /// <summary>
        /// Each GetItem call here can add a default item for a missing category, so exporting may
        /// change Items.
        /// </summary>
        public AvatarData ExportToData() {
            // The face colour is not written out. On import the face colour is rebuilt
            // from the hair colour.
            return new AvatarData() {
                male = Gender == AvatarGender.MALE,
                face = GetItem(AvatarItemType.FACE).ItemID,
                arms = GetItem(AvatarItemType.ARMS).ItemID,
                ArmsColour = GetItem(AvatarItemType.ARMS).ItemColor,
                feet = GetItem(AvatarItemType.FEET).ItemID,
                FeetColour = GetItem(AvatarItemType.FEET).ItemColor,
                floor = GetItem(AvatarItemType.FLOOR).ItemID,
                hair = GetItem(AvatarItemType.HAIR).ItemID,
                HairColour = GetItem(AvatarItemType.HAIR).ItemColor,
                hands = GetItem(AvatarItemType.HANDS).ItemID,
                HandsColour = GetItem(AvatarItemType.HANDS).ItemColor,
                head = GetItem(AvatarItemType.HEAD).ItemID,
                HeadColour = GetItem(AvatarItemType.HEAD).ItemColor,
                legs = GetItem(AvatarItemType.LEGS).ItemID,
                LegsColour = GetItem(AvatarItemType.LEGS).ItemColor,
                shoulder = GetItem(AvatarItemType.SHOULDERS).ItemID,
                ShouldersColour = GetItem(AvatarItemType.SHOULDERS).ItemColor,
                tabard = GetItem(AvatarItemType.TABARD).ItemID,
                TabardColour = GetItem(AvatarItemType.TABARD).ItemColor,
                torso = GetItem(AvatarItemType.TORSO).ItemID,
                TorsoColour = GetItem(AvatarItemType.TORSO).ItemColor,
                weapon = GetItem(AvatarItemType.WEAPON).ItemID,
                WeaponColour = GetItem(AvatarItemType.WEAPON).ItemColor,
                body = GetItem(AvatarItemType.BODY).ItemID,
                BodyColour = GetItem(AvatarItemType.BODY).ItemColor
            };
        }
        
        /// <summary>
        /// Creates a new time-seeded System.Random on each call. Items is cleared first so that the
        /// Add calls do not throw for keys that are already present. The random gender is set here,
        /// but the item calls receive only the category.
        /// </summary>
        public void Randomise() {
            System.Random r = new System.Random();
            Gender = (r.Next(0,2) == 0 ? AvatarGender.MALE : AvatarGender.FEMALE);
            Items.Clear();
            
            Items.Add(AvatarItemType.ARMS, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.ARMS));
            Items.Add(AvatarItemType.FACE, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.FACE));
            Items.Add(AvatarItemType.FEET, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.FEET));
            Items.Add(AvatarItemType.FLOOR, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.FLOOR));
            Items.Add(AvatarItemType.HAIR, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.HAIR));
            Items.Add(AvatarItemType.HANDS, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.HANDS));
            Items.Add(AvatarItemType.HEAD, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.HEAD));
            Items.Add(AvatarItemType.LEGS, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.LEGS));
            Items.Add(AvatarItemType.SHOULDERS, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.SHOULDERS));
            Items.Add(AvatarItemType.TABARD, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.TABARD));
            Items.Add(AvatarItemType.TORSO, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.TORSO));
            Items.Add(AvatarItemType.WEAPON, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.WEAPON));
            Items.Add(AvatarItemType.BODY, AvatarManager.Instance.GenerateRandomItem(AvatarItemType.BODY));
            // The hair and face are picked independently, so the face colour is overwritten here
            // to match the hair again.
            Items[AvatarItemType.FACE].ItemColor = Items[AvatarItemType.HAIR].ItemColor;
    
            if (UpdateCallback != null) {
                UpdateCallback();
            }
        }
        
        /// <summary>
        /// Leaves Gender unchanged and resets only the items, recolouring the face to match the
        /// hair as Randomise does.
        /// </summary>
        public void SetToDefault() {
            Items.Clear();
            Items.Add(AvatarItemType.ARMS, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.ARMS));
            Items.Add(AvatarItemType.FACE, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.FACE));
            Items.Add(AvatarItemType.FEET, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.FEET));
            Items.Add(AvatarItemType.FLOOR, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.FLOOR));
            Items.Add(AvatarItemType.HAIR, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.HAIR));
            Items.Add(AvatarItemType.HANDS, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.HANDS));
            Items.Add(AvatarItemType.HEAD, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.HEAD));
            Items.Add(AvatarItemType.LEGS, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.LEGS));
            Items.Add(AvatarItemType.SHOULDERS, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.SHOULDERS));
            Items.Add(AvatarItemType.TABARD, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.TABARD));
            Items.Add(AvatarItemType.TORSO, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.TORSO));
            Items.Add(AvatarItemType.WEAPON, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.WEAPON));
            Items.Add(AvatarItemType.BODY, AvatarManager.Instance.GenerateDefaultItem(AvatarItemType.BODY));
            Items[AvatarItemType.FACE].ItemColor = Items[AvatarItemType.HAIR].ItemColor;

            if (UpdateCallback != null) {
                UpdateCallback();
            }
        }
        
        /// <summary>
        /// Copies the gender and a clone of each of other's items, so later edits to either
        /// container do not affect the other. Entries are keyed by each clone's Category.
        /// UpdateCallback is not copied. Passing this same container leaves Items empty, because
        /// Clear runs before the loop.
        /// </summary>
        public void CopyData(AvatarContainer other) {
            Gender = other.Gender;
            Items.Clear();
            
            foreach(AvatarItem i in other.Items.Values) {
                AvatarItem n = i.Clone();
                Items.Add(n.Category, n);
            }

            if (UpdateCallback != null) {
                UpdateCallback();
            }
        }
        
        /// <summary>
        /// Writes one tab-indented "Category: ItemID" line for each held item. GetItem calls this
        /// before filling in a missing category.
        /// </summary>
        void OutputToLog() {
            UniversalDebugLog.Log("Avatar content: ");
            foreach(AvatarItem item in Items.Values) {
                UniversalDebugLog.Log("\t" + item.Category.ToString() + ": " + item.ItemID.ToString());
            }
        }
    }
}
