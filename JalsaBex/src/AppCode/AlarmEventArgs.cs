/*
 * Event data that carries one Task, given at construction and replaceable later through the public
 * setter.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using MiteBex;
using MiteBex.Model;

namespace JalsaBex.AppCode
{
    public class AlarmEventArgs : EventArgs
    {
        public Task Task { get; set; }

        public AlarmEventArgs(Task task)
        {
            Task = task;
        }
    }
}
