/*
 * Lists weapon fire modes, with none as the default zero value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;
using Random = System.Random;


public enum fireMode { none, semi, auto, burst, launcher }
