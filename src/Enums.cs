/*
 * Named choices for game language and difficulty level.
 */
using UnityEngine;

public enum Language { ESPANISH, ENGLISH, ANOTHER}
public enum Dificulty { VERY_EASY, EASY, MEDIUM, HARD, VERY_HARD}
