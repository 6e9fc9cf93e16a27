/*
 * Records this player's board actions as TurnEvents, posts them to a web server as one JSON form
 * field, and fetches and replays the other side's events. PackageTurnEvent fills the queue,
 * SendTurnEvents drains it into the request, and coroutines wait on the WWW requests. Fetched
 * events go into the same queue, and PlayNextEvent, run repeatedly through InvokeRepeating, hands
 * one per tick to GameController.PlayTurnEvent until the queue empties and polling stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventManager : MonoBehaviour
{
	public GameController gc;

	/// <summary>
	/// Holds both outgoing events awaiting SendTurnEvents and fetched events awaiting replay.
	/// </summary>
	public Queue<TurnEvent> turnEvents = new Queue<TurnEvent>();
	/// <summary>
	/// Sent with every submission and passed as the player number when PollForEvents fetches
	/// events.
	/// </summary>
	public int myPlayerNumber = 0;

	private int turn = 1;
	
	protected string postEventURL = "http://localhost:8888/addserver/trunk/turn_submit.php";
	protected string getEventURL = "http://localhost:8888/addserver/trunk/turn_get.php";

	protected string postEventURLLive = "http://play.game-server.example/event_submit.php";
	protected string getEventURLLive = "http://play.game-server.example/event_get.php";
	
	public void SendTurnEvents ()
	{
		WWWForm form = new WWWForm();
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		while(turnEvents.Count > 0)	{
			TurnEvent event_ = turnEvents.Dequeue();
			
			Dictionary<string, object> json = new Dictionary<string, object>();
			
			json.Add("fromX", event_.fromX);
			json.Add("fromY", event_.fromY);
			json.Add("toX", event_.toX);
			json.Add("toY", event_.toY);
			json.Add("playerNumber", event_.playerNumber);
			json.Add("action", event_.action);
			json.Add("unitType", event_.unitType);
			
			// Keys count down because the queue has already shrunk: three events give event2,
			// event1, event0, with a comma after all but the last.
			sb.Append("\"event" + turnEvents.Count + "\": ");
			sb.Append(MiniJSON.Json.Serialize(json));
			if (turnEvents.Count > 0)
				sb.Append(",");
		}
		
		if (sb.Length > 0) {
			// Wraps the pieces as an object of keyed events; when the queue was empty no request
			// is made.
			string eventJson = "{ \"events\": {" + sb.ToString() + "}}";	
			
			Debug.Log("Serialized: " + eventJson);
			
			form.AddField("gameID", MapManager.Instance.gameID);
			form.AddField("playerNumber", myPlayerNumber);
			form.AddField("gameTurn", gc.gameState.turn);
			form.AddField("eventData", eventJson);
			
			WWW www = new WWW(postEventURL, form);			
			StartCoroutine(WaitForSendEvents(www));
		}
	}
	
	private IEnumerator WaitForSendEvents (WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			// A reply containing "-1" anywhere counts as a server-side failure, and the queue is
			// then left as it is.
			if (www.data.Contains("-1")) {
				Debug.Log("Submit Error: " + www.data);
			}
			else {
				Debug.Log ("Events Submitted Successfully: " + www.data);
				turnEvents.Clear();
			}
		} 
		else {
			Debug.Log("WWW Error: " + www.error);
		}
	}
	
	public void GetTurnEvents (int playerNumber)
	{
		WWWForm form = new WWWForm();

		form.AddField("gameID", MapManager.Instance.gameID);
		form.AddField("playerNumber", playerNumber);
		
		WWW www = new WWW(getEventURL, form);			
		StartCoroutine(WaitForGetEvents(www));
	}
	
	private IEnumerator WaitForGetEvents (WWW getRequest) {
		yield return getRequest;
	    if (getRequest.error == null) {
			if (!getRequest.data.Contains("-1")) {
					
				// Expects an object with an "events" list of objects; number fields go through
				// Convert.ToInt32 since the parser's numeric types may differ from int.
				Dictionary<string, object> dict = MiniJSON.Json.Deserialize(getRequest.data) as Dictionary<string, object>;

				if(dict != null){
					print("Parsed JSON data into Dictionary.");
					// A missing "events" key or a value that is not a list throws here rather than
					// being logged.
					foreach (Dictionary<string, object> event_ in (List<object>)dict["events"])
			        {
						TurnEvent serverEvent = new TurnEvent();
						serverEvent.eventID = (string) event_["eventID"];
						serverEvent.fromX = System.Convert.ToInt32(event_["fromX"]);
						serverEvent.fromY = System.Convert.ToInt32(event_["fromY"]);
						
						serverEvent.toX = System.Convert.ToInt32(event_["toX"]);
						serverEvent.toY = System.Convert.ToInt32(event_["toY"]);
						
						serverEvent.playerNumber = System.Convert.ToInt32(event_["playerNumber"]);
						
						serverEvent.action = System.Convert.ToInt32(event_["action"]);
						
						serverEvent.unitType = (string) event_["unitType"];
						
						turnEvents.Enqueue(serverEvent);
							
					}
					// A reply slower than the first PlayNextEvent finds the playing stopped, so it starts again.
					if(turnEvents.Count > 0 && !IsInvoking("PlayNextEvent")) InvokeRepeating("PlayNextEvent", 0.75f, 0.75f);
				}
				else {
					Debug.Log("Dict is Null");
					Debug.Log(getRequest.data);
				}
			}
			else {
				Debug.Log("Errors retrieving TurnEvents.");
				Debug.Log(getRequest.data);
			}
		}
		else {
	        Debug.Log ("GetEvents Error: " + getRequest.error);
		}
	}
	
	/// <summary>
	/// Only start and changeTurn are handled; any other value does nothing.
	/// </summary>
	public void PlayGameEvent (GameEvent.eventType e)
	{
		switch(e)
		{
			case GameEvent.eventType.start:
				print("start game");
				break;
			case GameEvent.eventType.changeTurn:
				gc.ChangeTurn(true);
				break;
		}
	}

	// Query server for new events, store them localy, and start playing them
	// if we have no current events
	public void PollForEvents ()
	{
		// Polls only when nothing is waiting; the first replay tick is 1.5 seconds away, giving
		// the fetch time to fill the queue.
		if (turnEvents.Count <= 0) {
			GetTurnEvents(myPlayerNumber);
			InvokeRepeating("PlayNextEvent", 1.5f, 0.75f);
		}
	}
	
	// Continue to replay events locally until no more events
	public void PlayNextEvent ()
	{
		if (turnEvents.Count > 0) {
			// One event per 0.75-second tick, in the order the server listed them.
			gc.PlayTurnEvent(turnEvents.Dequeue());
		}
		else {
			print("PlayNextEvent: No events to play. Start your turn.");
			// End polling loop
			StopPollingForEvents();
		}
	}
	
	/// <summary>
	/// Cancels every pending PlayNextEvent invoke on this component.
	/// </summary>
	public void StopPollingForEvents ()
	{
		CancelInvoke("PlayNextEvent");
	}

	/// <summary>
	/// Leaves unitType null; the three overloads share the queue and differ only in which fields
	/// they set, unset ones keeping their defaults.
	/// </summary>
	public void PackageTurnEvent (int fromX, int fromY, int toX, int toY, int playerNumber, int eventType)
	{
		TurnEvent turnEvent = new TurnEvent();
		
		turnEvent.fromX = fromX;
		turnEvent.fromY = fromY;
		turnEvent.toX = toX;
		turnEvent.toY = toY;
		
		turnEvent.playerNumber = playerNumber;
		turnEvent.action = eventType;
		
		turnEvents.Enqueue(turnEvent);
	}
	
	public void PackageTurnEvent (int fromX, int fromY, int toX, int toY, string unitType, int playerNumber, int eventType)
	{
		TurnEvent turnEvent = new TurnEvent();
		
		turnEvent.fromX = fromX;
		turnEvent.fromY = fromY;
		turnEvent.toX = toX;
		turnEvent.toY = toY;
		
		turnEvent.unitType = unitType;
		turnEvent.playerNumber = playerNumber;
		turnEvent.action = eventType;
		
		turnEvents.Enqueue(turnEvent);
	}
	
	/// <summary>
	/// Sets no target cell, so toX and toY stay 0 for events aimed at a single cell.
	/// </summary>
	public void PackageTurnEvent (int fromX, int fromY, string unitType, int playerNumber, int eventType)
	{
		TurnEvent turnEvent = new TurnEvent();
		
		turnEvent.fromX = fromX;
		turnEvent.fromY = fromY;
		
		turnEvent.unitType = unitType;
		turnEvent.playerNumber = playerNumber;
		turnEvent.action = eventType;
		
		turnEvents.Enqueue(turnEvent);
	}
}
