using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Adds a ClearCollections property that is always true to the manager's property list, so
    /// serializers clear a collection before rewriting it.
    /// </summary>
    public class ClearCollectionsSerializationManager : PropHidingSerializationManager
    {
        //this property tells the serializers that the collections
        //should be cleared
        [ClearCollections]
        public bool ClearCollections {get {return true;}}
        public ClearCollectionsSerializationManager(IDesignerSerializationManager parentManager) : base(parentManager){}

        /// <summary>
        /// Gets a list of object properties provided by the serialization manager.
        /// </summary>
        public override PropertyDescriptorCollection Properties
        {
            get
            {

                ArrayList propList = new ArrayList(base.Properties);


                //add a hidden property
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, new Attribute[] {new ClearCollectionsAttribute()});


                // Assumes the filtered lookup finds at least one property; pdc[0] is whichever
                // property matches the ClearCollectionsAttribute filter.
                propList.Add(pdc[0]);


                return new PropertyDescriptorCollection((PropertyDescriptor[])propList.ToArray(typeof(PropertyDescriptor)));
            }
        }
    }

}
