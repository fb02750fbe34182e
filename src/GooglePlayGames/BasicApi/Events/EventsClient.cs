/*
 * Defines event visibility values and a client contract to fetch all events or one event from a
 * data source through callbacks, and to increment an event.
 */
namespace GooglePlayGames.BasicApi.Events
{
	using System.Collections.Generic;

	public enum EventVisibility
	{
		Hidden = 1,
		Revealed = 2,
	}

	public interface IEventsClient
	{
		void FetchAllEvents(DataSource source,
							System.Action<ResponseStatus, List<IEvent>> callback);

		void FetchEvent(DataSource source, string eventId,
						System.Action<ResponseStatus, IEvent> callback);

		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
