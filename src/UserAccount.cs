/*
 * Declares an empty player account class with no fields or methods.
 */
using UnityEngine;

public class UserAccount {
}
