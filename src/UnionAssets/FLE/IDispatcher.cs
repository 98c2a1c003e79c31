using System;
using UnityEngine;

namespace UnionAssets.FLE
{
	//Delegate for event handlers without data.
	public delegate void EventHandlerFunction();
	//Same as the event handler function but with one parameter carrying the event data.
	public delegate void DataEventHandlerFunction(CEvent e);
	/// <summary>
	/// Event dispatcher that keys listeners by either a string name or an int id.
	/// </summary>
	public interface IDispatcher 
	{

		/*Registers a listener for an event name or id,
		assigning it to a callback function*/
		void addEventListener(string eventName, EventHandlerFunction handler);
		/// <summary>
		/// Id and name overloads let callers register under either kind of key.
		/// </summary>
		void addEventListener(int eventID, EventHandlerFunction handler);


		/*Registers a listener that receives one CEvent argument,
		whose data can be accessed through its .Data property*/
		void addEventListener(string eventName, DataEventHandlerFunction handler);
		/// <summary>
		/// Data handlers receive the payload wrapped in a CEvent.
		/// </summary>
		void addEventListener(int eventID, DataEventHandlerFunction handler);



		/*Removes a listener registered with an EventHandlerFunction*/
		void removeEventListener(string eventName, EventHandlerFunction handler);
		/// <summary>
		/// Removal takes the same handler type that was used to register it.
		/// </summary>
		void removeEventListener(int eventID, EventHandlerFunction handler);


		/*Removes a listener registered with a DataEventHandlerFunction*/
		void removeEventListener(string eventName, DataEventHandlerFunction handler);
		/// <summary>
		/// Data listeners are removed through the DataEventHandlerFunction overloads.
		/// </summary>
		void removeEventListener(int eventID, DataEventHandlerFunction handler);


		//Dispatches event without data.
		void dispatchEvent(int eventID);


		//Dispatches with data as an object.
		void dispatchEvent(int eventID, object data);

		//Same events by name instead of id.
		void dispatchEvent(string eventName);
		/// <summary>
		/// The object passed here is the data the listener reads from the CEvent.
		/// </summary>
		void dispatchEvent(string eventName, object data);


		//Aliases of dispatchEvent.
		void dispatch(int eventID);
		/// <summary>
		/// Same as dispatchEvent with data.
		/// </summary>
		void dispatch(int eventID, object data);

		void dispatch(string eventName);
		/// <summary>
		/// Same as dispatchEvent by name with data.
		/// </summary>
		void dispatch(string eventName, object data);


		//clear all events
		void clearEvents();

	}
}
