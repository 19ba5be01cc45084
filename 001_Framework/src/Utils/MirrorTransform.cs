/*
 * Copies position, rotation and local scale from a source transform onto another, in whichever
 * frame-loop callback the When setting names. Position and rotation can each be copied in world or
 * local space or skipped; scale is only ever copied as local scale. For each copied property,
 * Mirror saves the applied transform's current value in the same space, copies, then writes the
 * saved components back on the frozen axes, so those axes keep their own values. Awake disables
 * the component while no source is assigned and defaults the applied transform to this object.
 */
using UnityEngine;

namespace Framework.Utils
{
    public class MirrorTransform : MonoBehaviour
    {
        /// <summary>
        /// None matches none of the three callbacks, so mirroring stops until SetWhen picks one.
        /// </summary>
        public enum When
        {
            None = 0x0,
            Update = 0x1,
            FixedUpdate = 0x2,
            LateUpdate = 0x3,
        }

        public enum MirrorType
        {
            None = 0x0,
            Global = 0x1,
            Local = 0x2,
        }

        /// <summary>
        /// Each value names one fixed axis combination, not combinable bit flags: XY is 4, while
        /// X|Y would be 3, which is Z.
        /// </summary>
        public enum FrozenAxes
        {
            None = 0x0,
            X = 0x1,
            Y = 0x2,
            Z = 0x3,
            XY = 0x4,
            YZ = 0x5,
            XZ = 0x6,
        }

        [SerializeField] private Transform _targetToMirror;
        [SerializeField] private Transform _targetToApply;

        /// <summary>
        /// LateUpdate runs after every Update in a frame, so it picks up source moves made during
        /// Update.
        /// </summary>
        [SerializeField] private When _when = When.Update;

        /// <summary>
        /// Position and rotation spaces are chosen independently, so world position with local
        /// rotation is allowed.
        /// </summary>
        [SerializeField] private MirrorType _mirrorPositionType = MirrorType.Global;
        [SerializeField] private MirrorType _mirrorRotationType = MirrorType.Global;
        [SerializeField] private bool _mirrorLocalScale = false;

        [Header("Frozen Axes")]
        [SerializeField] private FrozenAxes _frozenAxesPosition = FrozenAxes.None;
        [SerializeField] private FrozenAxes _frozenAxesRotation = FrozenAxes.None;
        [SerializeField] private FrozenAxes _frozenAxesScale = FrozenAxes.None;


        private void Awake()
        {
            // Without a source the component disables itself; assigning one later through
            // SetTargetToMirror enables it again.
            if (null == _targetToMirror)
            {
                enabled = false;
            }

            // Defaults the applied transform to this object's, so only the source has to be set.
            if (null == _targetToApply)
            {
                _targetToApply = transform;
            }
        }

        public void SetTargetToMirror(Transform newTarget)
        {
            _targetToMirror = newTarget;
            // Enabled follows whether a source exists; a disabled component gets no Update,
            // FixedUpdate or LateUpdate calls, so assigning null stops mirroring.
            enabled = null != _targetToMirror;
        }

        public void SetTargetToApply(Transform newTarget)
        {
            _targetToApply = newTarget;
        }

        public void SetWhen(When newWhen)
        {
            _when = newWhen;
        }

        void Update()
        {
            if (When.Update != _when) return;
            Mirror();
        }

        /// <summary>
        /// FixedUpdate follows the physics step, which can run zero, one or several times per
        /// rendered frame.
        /// </summary>
        void FixedUpdate()
        {
            if (When.FixedUpdate != _when) return;
            Mirror();
        }

        void LateUpdate()
        {
            if (When.LateUpdate != _when) return;
            Mirror();
        }

        private void Mirror()
        {
            if (MirrorType.None != _mirrorPositionType)
            {
                // Read before copying and in the space the copy uses; freezing then puts these
                // components back over the copied value.
                Vector3 positionBeforeMirroring = MirrorType.Local == _mirrorPositionType
                    ? _targetToApply.localPosition
                    : _targetToApply.position;
                MirrorPosition(_mirrorPositionType);
                // Example: applied at (1,2,3), source at (5,6,7), X frozen: the copy gives
                // (5,6,7), the freeze restores x, result (1,6,7).
                if (FrozenAxes.None != _frozenAxesPosition)
                {
                    FreezeAxesPosition(positionBeforeMirroring);
                }
            }

            if (MirrorType.None != _mirrorRotationType)
            {
                // Rotation is saved as Euler angles, since freezing replaces single angle
                // components rather than quaternion parts.
                Vector3 rotationBeforeMirroring = MirrorType.Local == _mirrorRotationType
                    ? _targetToApply.localEulerAngles
                    : _targetToApply.eulerAngles;
                MirrorRotation(_mirrorRotationType);
                if (FrozenAxes.None != _frozenAxesRotation)
                {
                    FreezeAxesRotation(rotationBeforeMirroring);
                }
            }

            // Scale has no world-space variant; only localScale is read and written.
            if (_mirrorLocalScale)
            {
                Vector3 scaleBeforeMirroring = _targetToApply.localScale;
                MirrorLocalScale();
                if (FrozenAxes.None != _frozenAxesScale)
                {
                    FreezeAxesScale(scaleBeforeMirroring);
                }
            }
        }

        /// <summary>
        /// Mirror filters out None before calling, so only Global and Local reach this switch from
        /// there.
        /// </summary>
        private void MirrorPosition(MirrorType mirrorPositionType)
        {
            switch (mirrorPositionType)
            {
                case MirrorType.None:
                    return;
                case MirrorType.Global:
                    // World copy puts the applied object at the source's world position whatever
                    // its parent; Local copies parent-relative values, which match in world space
                    // only under matching parents.
                    _targetToApply.position = _targetToMirror.position;
                    return;
                case MirrorType.Local:
                    _targetToApply.localPosition = _targetToMirror.localPosition;
                    break;
            }
        }

        private void MirrorRotation(MirrorType mirrorRotationType)
        {
            switch (mirrorRotationType)
            {
                case MirrorType.None:
                    return;
                case MirrorType.Global:
                    _targetToApply.rotation = _targetToMirror.rotation;
                    return;
                case MirrorType.Local:
                    _targetToApply.localRotation = _targetToMirror.localRotation;
                    return;
            }
        }

        private void MirrorLocalScale()
        {
            _targetToApply.localScale = _targetToMirror.localScale;
        }

        /// <summary>
        /// Reads the applied transform again after the copy, in the same space as the copy,
        /// replaces only the frozen components with the saved ones and writes the vector back;
        /// FrozenAxes.None would leave it unchanged.
        /// </summary>
        private void FreezeAxesPosition(Vector3 positionBeforeMirroring)
        {
            Vector3 frozenPosition =
                MirrorType.Local == _mirrorPositionType ? _targetToApply.localPosition : _targetToApply.position;
            switch (_frozenAxesPosition)
            {
                case FrozenAxes.X:
                    frozenPosition.x = positionBeforeMirroring.x;
                    break;
                case FrozenAxes.Y:
                    frozenPosition.y = positionBeforeMirroring.y;
                    break;
                case FrozenAxes.Z:
                    frozenPosition.z = positionBeforeMirroring.z;
                    break;
                case FrozenAxes.XY:
                    frozenPosition.x = positionBeforeMirroring.x;
                    frozenPosition.y = positionBeforeMirroring.y;
                    break;
                case FrozenAxes.YZ:
                    frozenPosition.y = positionBeforeMirroring.y;
                    frozenPosition.z = positionBeforeMirroring.z;
                    break;
                case FrozenAxes.XZ:
                    frozenPosition.x = positionBeforeMirroring.x;
                    frozenPosition.z = positionBeforeMirroring.z;
                    break;
            }

            if (MirrorType.Local == _mirrorPositionType)
            {
                _targetToApply.localPosition = frozenPosition;
            }
            else
            {
                _targetToApply.position = frozenPosition;
            }
        }

        /// <summary>
        /// Same pattern as FreezeAxesPosition on Euler angles; assigning the angles rebuilds the
        /// rotation from the three values, mixing the copied angles with the frozen ones.
        /// </summary>
        private void FreezeAxesRotation(Vector3 rotationBeforeMirroring)
        {
            Vector3 frozenRotation = MirrorType.Local == _mirrorRotationType
                ? _targetToApply.localEulerAngles
                : _targetToApply.eulerAngles;
            switch (_frozenAxesRotation)
            {
                case FrozenAxes.X:
                    frozenRotation.x = rotationBeforeMirroring.x;
                    break;
                case FrozenAxes.Y:
                    frozenRotation.y = rotationBeforeMirroring.y;
                    break;
                case FrozenAxes.Z:
                    frozenRotation.z = rotationBeforeMirroring.z;
                    break;
                case FrozenAxes.XY:
                    frozenRotation.x = rotationBeforeMirroring.x;
                    frozenRotation.y = rotationBeforeMirroring.y;
                    break;
                case FrozenAxes.YZ:
                    frozenRotation.y = rotationBeforeMirroring.y;
                    frozenRotation.z = rotationBeforeMirroring.z;
                    break;
                case FrozenAxes.XZ:
                    frozenRotation.x = rotationBeforeMirroring.x;
                    frozenRotation.z = rotationBeforeMirroring.z;
                    break;
            }

            if (MirrorType.Local == _mirrorRotationType)
            {
                _targetToApply.localEulerAngles = frozenRotation;
            }
            else
            {
                _targetToApply.eulerAngles = frozenRotation;
            }
        }

        /// <summary>
        /// Same pattern for localScale, with no space to choose.
        /// </summary>
        private void FreezeAxesScale(Vector3 scaleBeforeMirroring)
        {
            Vector3 frozenScale = _targetToApply.localScale;
            switch (_frozenAxesScale)
            {
                case FrozenAxes.X:
                    frozenScale.x = scaleBeforeMirroring.x;
                    break;
                case FrozenAxes.Y:
                    frozenScale.y = scaleBeforeMirroring.y;
                    break;
                case FrozenAxes.Z:
                    frozenScale.z = scaleBeforeMirroring.z;
                    break;
                case FrozenAxes.XY:
                    frozenScale.x = scaleBeforeMirroring.x;
                    frozenScale.y = scaleBeforeMirroring.y;
                    break;
                case FrozenAxes.YZ:
                    frozenScale.y = scaleBeforeMirroring.y;
                    frozenScale.z = scaleBeforeMirroring.z;
                    break;
                case FrozenAxes.XZ:
                    frozenScale.x = scaleBeforeMirroring.x;
                    frozenScale.z = scaleBeforeMirroring.z;
                    break;
            }

            _targetToApply.localScale = frozenScale;
        }
    }
}
