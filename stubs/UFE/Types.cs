// Stand-in for the fighting engine's data types: configuration, fighters, hit boxes and input.
using UnityEngine;

namespace UFE3D
{
    public class GlobalInfo
    {
        public CharacterInfo[] characters;
        public CharacterInfo player1Character;
        public CharacterInfo player2Character;
        public CameraOptions cameraOptions = new CameraOptions();
        public BlockOptions blockOptions = new BlockOptions();
        public GameGUI gameGUI = new GameGUI();
    }

    public class CameraOptions
    {
        public Vector3 initialRotation;
    }

    public class BlockOptions
    {
        public BlockType blockType;
    }

    /// <summary>The fade before a fight and one prefab per screen the project holds.</summary>
    public class GameGUI
    {
        public float gameFadeDuration;
        public UFEScreen mainMenuScreen;
        public UFEScreen characterSelectionScreen;
        public UFEScreen loadingBattleScreen;
        public UFEScreen connectionLostScreen;
        public UFEScreen weaponStoreScreen;
    }
}

public class CharacterInfo
{
    public string characterName;
    public GameObject characterPrefab;
    public Texture2D profilePictureSmall;
    public AnimationType animationType;
    public Avatar avatar;
    public bool applyRootMotion;
    public MoveSetData[] moves;
}

public class MoveSetData
{
    public BasicMoves basicMoves = new BasicMoves();
}

public class BasicMoves
{
    public BasicMoveInfo idle = new BasicMoveInfo();
}

public class BasicMoveInfo
{
    public AnimationClip clip1;
}

public class HitBoxesScript : MonoBehaviour { }

/// <summary>A player's input: reads that player's axes.</summary>
public class AbstractInputController : MonoBehaviour
{
    public string horizontalAxis = "P1 Horizontal";
    public string verticalAxis = "P1 Vertical";

    public float GetAxisRaw(string axis) { return Input.GetAxisRaw(axis); }
}
