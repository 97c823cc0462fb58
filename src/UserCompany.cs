/*
 * Serializable company record: id, level, status, two timestamps, and an unlocked flag defaulting
 * true.
 */
using UnityEngine;
using System;

[Serializable]
public class UserCompany {
    public int id;
    public int level = 1;
    public DataStatus status = DataStatus.IDLE;
    public long timestamp;
    public long income_timestamp;
    public bool unlocked = true;
}
