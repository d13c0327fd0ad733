using System;
using System.Threading;

namespace Unity.Threading
{

/// <summary>
/// Class to encapsulate asynchronous work. Task instances record the completion state,
/// success, cancellation and any exception of a piece of work, and can be waited on.
/// </summary>
public class Task
{

//
// Public properties
//


/// <summary>
/// Determines if task is completed.
/// </summary>
public bool isCompleted { get; protected set; }

/// <summary>
/// Exception generated upon execution (if any).
/// </summary>
public Exception exception { get; protected set; }

/// <summary>
/// Marks the task as successful if no exceptions / abortions have happened.
/// </summary>
public bool isSuccessful { get; protected set; }

/// <summary>
/// Determines if the Task has been cancelled.
/// </summary>
public bool isCanceled { get; protected set; }


//
// Public methods
//

/// <summary>
/// Marks the task as completed with the given exception.
/// </summary>
public void SetException(Exception exc)
{
	// In every setter, isCompleted is assigned last, after the state it reports.
	this.exception    = exc;
	this.isSuccessful = false;
	this.isCompleted  = true;
}

/// <summary>
/// Marks the task as completed but only as abort.
/// </summary>
public void SetCanceled()
{
	// isSuccessful is left as it was, not reset to false.
	this.isCanceled  = true;
	this.isCompleted = true;
}

/// <summary>
/// Marks the task as successfully completed. 
/// </summary>
public void SetCompleted()
{
	this.isSuccessful = true;
	this.isCompleted  = true;
}

/// <summary>
/// Marks the task as successfully completed; Task&lt;T&gt; overrides this to store the value.
/// </summary>
public virtual void SetResult(Object result)
{
	// The base type ignores the value; only Task<T> keeps it.
	this.SetCompleted();
}

/// <summary>
/// Waits synchronously until the task completes and returns itself.
/// </summary>
public Task Wait()
{
	// Spins without a timeout; Sleep(0) only gives up the time slice. Calling it on the thread
	// that completes the task never returns.
	while (!this.isCompleted) {
		Thread.Sleep(0);
	}

	return this;
}

}


/// <summary>
/// Statically typed task that can hold a value.
/// </summary>
public class Task<T> : Task
{

//
// Public properties
//

/// <summary>
/// The result of the computation held by the task.
/// </summary>
public T Result { get; protected set; }


//
// Public functions
//

/// <summary>
/// Assigns a computed result to the task and marks it to be completed.
/// </summary>
public override void SetResult(Object result)
{
	// A wrong type throws InvalidCastException, and null throws when T is a value type. Either
	// throw happens before the flags are set, so the task stays incomplete.
	this.Result       = (T)result;
	this.isSuccessful = true;
	this.isCompleted  = true;
}

/// <summary>
/// Waits synchronously until the task completes and returns itself.
/// </summary>
public new Task<T> Wait()
{
	base.Wait();
	return this;
}

}

} // namespace Unity.Threading
