/*
 * Keeps the stack in memory as Task and mirrors it to one JSON file: the constructor reads the
 * file if it exists, and each change rewrites the whole file at once. Screens are told apart only
 * by full class name, and AddToStack also stamps the current local time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
    /// <summary>
    /// The screens open above Home, with their extras, kept in a file so a restart on the same day can reopen them.
    /// </summary>
    public class ApplicationStateService
    {
        public class ActivityState
        {
            public string ClassFullName { get; set; }
            public Dictionary<string, string> Data { get; set; }
        }

        public class TaskState
        {
            public List<ActivityState> ActivityStack { get; set; } = new List<ActivityState>();
            public DateTime DateTime { get; set; }
        }

        private readonly string _path;

        public TaskState Task { get; private set; }

        public ApplicationStateService(string path)
        {
            _path = path;
            Task = File.Exists(path) ? JsonConvert.DeserializeObject<TaskState>(File.ReadAllText(path)) : new TaskState();
        }

        public void AddToStack(string classFullName, Dictionary<string, string> data)
        {
            // Removing before adding keeps at most one entry per class and moves this one to the
            // top: with A, B, C on the stack, adding B gives A, C, B.
            Task.ActivityStack.RemoveAll(x => x.ClassFullName == classFullName);
            Task.ActivityStack.Add(new ActivityState { ClassFullName = classFullName, Data = data });
            Task.DateTime = DateTime.Now;
            Save();
        }

        public void RemoveFromStack(string classFullName)
        {
            Task.ActivityStack.RemoveAll(x => x.ClassFullName == classFullName);
            Save();
        }

        public void Clear()
        {
            // Replaces the whole state, so DateTime falls back to DateTime.MinValue.
            Task = new TaskState();
            Save();
        }

        private void Save()
        {
            File.WriteAllText(_path, JsonConvert.SerializeObject(Task));
        }
    }
}
