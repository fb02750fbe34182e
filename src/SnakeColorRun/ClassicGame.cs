/*
 * Classic mode; every behaviour comes unchanged from LevelGenerator.
 */
using UnityEngine;

namespace SnakeColorRun {

    public class ClassicGame : LevelGenerator {		// Classic mode

    }

}
