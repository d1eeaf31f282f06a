/*
 * Declares contracts for indexed, timestamped requests and for results that echo the request index
 * with a message, plus a success/failure status.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
	public interface IRequest
	{
		long Index { get; set; }
		DateTime TimeCreated { get; set; }
	}

	public interface IRequestResult
	{
		long RequestIndex { get; }
		string Message { get; }
	}

	public enum RequestStatus
	{
		Success,
		Failure
	}
}
