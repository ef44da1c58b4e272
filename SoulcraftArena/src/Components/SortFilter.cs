/*
 * Reorders a unit list by a weighted score without removing any unit. Each unit's score is the
 * sum, over WeightList, of that weight's value for the unit times its Factor. The scored entries
 * are sorted by UnitWeightResult's own ordering and copied into a new list. WeightList is saved as
 * a child XML list and streamed only in ServerMessage mode.
 */
using System.Collections.Generic;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using Delta.Utilities.Xml;
using System;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class SortFilter : BaseFilter
    {
        
        private const string WeightListKeyword = "WeightList";
        public IList<BaseWeight> WeightList { get; set; }

        public SortFilter()
        {
            WeightList = new List<BaseWeight>();
        }

        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            var result = new List<BaseUnit>();
            var weightedBaseUnits = new List<UnitWeightResult>();

            foreach (var unit in unitList)
            {
                var actualUnit = new UnitWeightResult();
                actualUnit.Unit = unit;
                foreach (var weight in WeightList)
                {
                    // Each weight is given this filter's properties before it scores, so weights
                    // and factors resolve against the same properties as the filter.
                    weight.ComponentProperties = ComponentProperties;
                    // Example: a weight scoring 3 with factor 2 and another scoring 1 with factor
                    // -1 give 3*2 + 1*(-1) = 5. A factor with no value falls back to 0, so that
                    // weight adds nothing.
                    actualUnit.Weight += weight.Weight(unit) * ParameterValue.GetValue(weight.Factor, ComponentProperties, 0f);
                }
                weightedBaseUnits.Add(actualUnit);
            }

            // An empty input skips the sort and yields an empty list.
            if (weightedBaseUnits.Count > 0)
                weightedBaseUnits.Sort();

            // The result has one entry per input entry, duplicates included, in sorted order.
            foreach (var baseUnit in weightedBaseUnits)
            {
                result.Add(baseUnit.Unit);
            }
            
            return result;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);
            
            if (WeightList != null)
                info.ListToXml<BaseWeight>(node, WeightListKeyword, WeightList);

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            WeightList = info.ListFromXml<BaseWeight>(node, WeightListKeyword);
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            ObjectHelper.ListToStream<BaseWeight>(writer, mode, WeightList);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            // The list read from the stream replaces the current WeightList object.
            WeightList = ObjectHelper.ListFromStream<BaseWeight>(reader, mode);
        }

        public override BaseFilter Clone()
        {
            var filter = base.Clone() as SortFilter;

            // Weights are cloned one by one and appended to the copy's list.
            foreach(var weigth in WeightList)
            {
                var newWeight = weigth.Clone();
                filter.WeightList.Add(newWeight);
            }
            return filter;
        }
    }
}
