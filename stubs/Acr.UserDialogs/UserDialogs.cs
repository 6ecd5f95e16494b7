// Stand-in for the Acr.UserDialogs package (not served here): only the loading note that
// Core/Repositories/MessageRepository.cs shows. The stand-in phone reads Showing to draw it.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        readonly List<string> _open = new List<string>();

        /// <summary>
        /// Title of the loading note on screen (the latest one not yet disposed), "" for one
        /// without a title, null when none shows.
        /// </summary>
        public string Showing { get { lock (_open) return _open.Count == 0 ? null : _open[_open.Count - 1]; } }

        /// <summary>Shows the note until the returned object is disposed.</summary>
        public IDisposable Loading(string title = null)
        {
            var note = new Note(this, title ?? "");
            lock (_open) _open.Add(note.Title);
            return note;
        }

        sealed class Note : IDisposable
        {
            readonly UserDialogs _owner;
            public readonly string Title;
            bool _disposed;
            public Note(UserDialogs owner, string title) { _owner = owner; Title = title; }

            public void Dispose()
            {
                lock (_owner._open)
                {
                    if (_disposed) return;
                    _disposed = true;
                    _owner._open.RemoveAt(_owner._open.LastIndexOf(Title));
                }
            }
        }
    }
}
