using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;

namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Wraps a serialization manager to hide specific properties inside it.
    /// </summary>
    public class PropHidingSerializationManager : IDesignerSerializationManager
    {
        //the serialization manager this SpecialSerializationManager wraps around
        private IDesignerSerializationManager wrappedManager;

        /// <summary>
        /// event to fire after resolving a name that is not found in this manager, usually a keyword
        /// </summary>
        private ResolveNameEventHandler resolveNameHandler;


        /// <summary>
        /// event to fire after serialization has completed
        /// </summary>
        private EventHandler serializationCompleteHandler;

        //hide the default constructor, we need a SerializationManager
        private PropHidingSerializationManager() : base() {}
        
        /// <summary>
        /// Creates a new special serialization manager
        /// </summary>
        /// <param name="parentManager">the parent serialization manager that we're going to wrap around</param>
        public PropHidingSerializationManager(IDesignerSerializationManager parentManager) : base()
        {
            // The check tests the parent passed in, not this instance's type, so only a
            // SpecialSerializationManager parent is rejected.
            if (parentManager is SpecialSerializationManager) 
            {
                throw new ArgumentException("SpecialSerializationManager can't be build on top of other SpecialSerializationManager");
            }

            wrappedManager = parentManager;

            //the parent manager will fire events, but then the manager that was
            //passed to the Serialize or Deserialize method will do object resolution.  
            //Therefore it's critical to hook events in our special wrapped manager
            //and pass them up the tree.  
            parentManager.ResolveName += new ResolveNameEventHandler(OnParentResolveName);
            // The handlers stay attached to the parent after the wrapper is no longer used,
            // keeping the wrapper reachable for as long as the parent lives.
            parentManager.SerializationComplete += new EventHandler(OnParentSerializationComplete);
        }

        /// <summary>
        /// returns the parent serialization manager underneath this one
        /// </summary>
        public IDesignerSerializationManager ParentManager
        {
            get { return wrappedManager; }
        }

        /// <summary>
        /// Pass active serialization errors to the serialization manager for appropriate action.  
        /// Serialization may still be canceled if the host deems that the error is critical.
        /// </summary>
        /// <param name="errorInformation">The error information.</param>
        public void ReportError(Object errorInformation) 
        {
            wrappedManager.ReportError(errorInformation);
        }


        /// <summary>
        /// Removes the specified serialization provider from the provider list.
        /// </summary>
        /// <param name="provider">The serialization provider to remove from the provider list.</param>
        public void RemoveSerializationProvider(IDesignerSerializationProvider provider) 
        {
            wrappedManager.RemoveSerializationProvider(provider);
        }

        /// <summary>
        /// Fires when serialization has resolved a type name to a type that is unknown to the serializer. 
        /// Users, such as root serializers, can add event handlers to this event to override the resolved name.
        /// </summary>
        public event ResolveNameEventHandler ResolveName 
        {
            // Synchronized accessors lock on the instance while the handler is combined or
            // removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add 
            {
                resolveNameHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove 
            {
                resolveNameHandler -= value;
            }
        }

        /// <summary>
        /// Indicates that serialization has completed.  
        /// No serializer can provide any functionality after the serialization complete event. 
        /// Anything requiring post-processing should occur at this time.
        /// </summary>
        public event EventHandler SerializationComplete 
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add 
            {
                serializationCompleteHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove 
            {
                serializationCompleteHandler -= value;
            }
        }

        #region IDesignerSerializationManager Members

        /// <summary>
        /// Adds the specified serialization provider to the list of providers.
        /// </summary>
        /// <param name="provider">The serialization provider to add to the provider list.</param>
        public void AddSerializationProvider(IDesignerSerializationProvider provider)
        {
            wrappedManager.AddSerializationProvider(provider);
        }

        /// <summary>
        /// Gets the name of the specified object, if a name exists.
        /// </summary>
        /// <param name="value">The object to look up a name for.</param>
        /// <returns>The name of the specified value, or a null reference if theres is no name assigned to the value.</returns>
        public virtual string GetName(object value)
        {
            return wrappedManager.GetName(value);
        }

        /// <summary>
        /// A global stack useful for passing context information
        /// between parts of the persistence system.
        /// </summary>
        public ContextStack Context
        {
            get
            {
                return wrappedManager.Context;
            }
        }

        /// <summary>
        /// Sets a name for the specified object.
        /// </summary>
        /// <param name="instance">The object to set the name of.</param>
        /// <param name="name">The name to set the value to.</param>
        public virtual void SetName(object instance, string name)
        {
            wrappedManager.SetName(instance, name);
        }

        /// <summary>
        /// Gets the specified serializer.
        /// </summary>
        /// <param name="objectType">The object type to get the serializer for.</param>
        /// <param name="serializerType">The type of serializer to retrieve.</param>
        /// <returns>An instance of the specified serializer, or a null reference.</returns>
        public object GetSerializer(Type objectType, Type serializerType)
        {
            return wrappedManager.GetSerializer(objectType, serializerType);
        }

        /// <summary>
        /// Creates an instance of a type given a set of construction arguments.  The created
        /// instance may be configured by the serialization manager, and by default will 
        /// be added to the designer container, which will assign it a name.  If you desire
        /// more control over the adding of an instance to a container, then use the 
        /// consructor of CodeTypeDeclaration or return it as an expression.
        /// </summary>
        /// <param name="type">The type of the object to create.</param>
        /// <param name="arguments">A collection of objects to use as arguments to the object's constructor.</param>
        /// <param name="name">The name of the instance.  If the object is added to a container, it 
        /// will be created with this name.</param>
        /// <param name="addToContainer">true if the object should be added to the serializer's container.</param>
        /// <returns>An instance of the object.</returns>
        public virtual object CreateInstance(Type type, ICollection arguments, string name, bool addToContainer)
        {
            return wrappedManager.CreateInstance(type, arguments, name, addToContainer);
        }

        /// <summary>
        /// Gets a list of object properties provided by the serialization manager.
        /// </summary>
        public virtual PropertyDescriptorCollection Properties
        {
            get
            {
                ArrayList list = new ArrayList();

                foreach(PropertyDescriptor p in wrappedManager.Properties)
                {
                    //exclude FilteredProperties and ClearCollections
                    //so that valueTable will not serialize them
                    if (p.Name != "FilteredProperties" && p.Name != "ClearCollections")
                    {
                        list.Add(p);
                    }
                }

                // Builds a new collection on every call; callers get a snapshot and never the
                // parent's collection.
                PropertyDescriptorCollection stuffToReturn = new PropertyDescriptorCollection((PropertyDescriptor[])list.ToArray(typeof(PropertyDescriptor)));
                return stuffToReturn;
            }
        }
        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Gets an object instance with the specified name, if there is one
        /// defined.  This returns null if there is no matching name.
        /// </summary>
        /// <param name="name">The instance to retrieve.</param>
        public virtual object GetInstance(string name) 
        {
            return wrappedManager.GetInstance(name);
        }


        /// <summary>
        /// Gets the System.Type of the specified data type name.  If no type with that
        /// name is found, this will return null.  This will not report
        /// an error if the type can't be found; instead, it will return null.  COM classes
        /// can be specified by a #com\type name syntax.
        /// </summary>
        /// <param name="typeName">The name of the type to retrieve.</param>
        public Type GetType(string typeName)
        {
            return wrappedManager.GetType(typeName);
        }

        /// <returns>An instance of the service if it is available, otherwise a null reference.</returns>
        public object GetService(Type serviceType) 
        {
            // Assumes the wrapped manager also implements IServiceProvider; if it does not, the
            // cast throws InvalidCastException.
            return ((IServiceProvider) wrappedManager).GetService(serviceType);
        }
        #endregion

        //method to catch events fired by the wrapped manager, just pass to the aggregated manager
        private void OnParentResolveName(object sender, ResolveNameEventArgs e)
        {
            if (resolveNameHandler != null)
                resolveNameHandler(sender, e);

        }

        //method to catch events fired by the wrapped manager, just pass to the aggregated manager
        private void OnParentSerializationComplete(object sender, EventArgs e)
        {
            if (serializationCompleteHandler != null)
                serializationCompleteHandler(sender, e);
        }
    }
}
