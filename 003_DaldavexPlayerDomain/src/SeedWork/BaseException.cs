/*
 * Abstract base for exceptions that carry a message plus optional detail strings; Details defaults
 * to an empty list.
 */
using System;
using System.Collections.Generic;

namespace Daldavex.Player.Domain.SeedWork;

public abstract class BaseException : Exception {
    protected BaseException(string message) : base(message) { }

    /// <summary>
    /// A null details argument replaces the empty default with null.
    /// </summary>
    protected BaseException(string message, IEnumerable<string> details) : base(message) {
        Details = details;
    }

    protected BaseException(string message, string detail) : base(message) {
        Details = new List<string> { detail };
    }

    public IEnumerable<string> Details { get; protected set; } = new List<string>();
}
