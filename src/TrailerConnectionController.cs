using UnityEngine;

public class TrailerConnectionController : MonoBehaviour {
    public Transform connectionPoint;
    public GameObject truck;

    private CharacterJoint characterJoint;

    void PerformConnection() {
        Rigidbody rigidBody = truck.GetComponent<Rigidbody>();
        this.characterJoint = gameObject.AddComponent<CharacterJoint>();
        this.characterJoint.connectedBody = rigidBody;

        // Specifies the attach point T relative to this component
        this.characterJoint.connectedAnchor = this.connectionPoint.localPosition;

        this.characterJoint.axis = new Vector3(1f, 0f, 0f);

        // Specify the attach point S relative to the connected GameObject
        this.characterJoint.autoConfigureConnectedAnchor = true;

        // Specify the attach point S relative to this component
        this.connectionPoint.parent = this.transform;
        this.characterJoint.anchor = this.connectionPoint.localPosition;
        this.connectionPoint.parent = this.truck.transform;

        // Rotation parameters
        // Swing axis defines the secondary axis around which the joint can rotate.
        this.characterJoint.swingAxis = new Vector3(0f, 1f, 0f);

        // Twist Limit Spring defines the spring force applied to the limit.
        SoftJointLimitSpring twistLimitSpring = this.characterJoint.twistLimitSpring;
        twistLimitSpring.spring = 0; // The strength of the joint when the joint is exceeding the limit angle
        twistLimitSpring.damper = 0; // This determines how much the joint resists motion. The higher the damping, the slower the joint will move when not at the lower/higher limits.
        this.characterJoint.twistLimitSpring = twistLimitSpring;

        // Low Twist Limit defines the lower limit around the twist axis. 
        // The limit is defined as a local Space rotation around the twist axis.
        SoftJointLimit lowTwistLimit = this.characterJoint.lowTwistLimit;
        lowTwistLimit.limit = -5f; // Rotation lower limit in degrees. (Will be -180..180 or 0..360 depending on Low Angular X limit property)
        lowTwistLimit.bounciness = 0; // Lets the joint bounce back to a valid orientation when it hits the limit angle
        lowTwistLimit.contactDistance = 0; // This defines how close the joint’s rotation will be allowed to get to the limit threshold before putting it into a limit state and taking action to hold it away from going past the limit. 
        this.characterJoint.lowTwistLimit = lowTwistLimit;

        // High Twist Limit defines the higher limit around the twist axis. 
        // The limit is defined as a local Space rotation around the twist axis.
        SoftJointLimit highTwistLimit = this.characterJoint.highTwistLimit;
        highTwistLimit.limit = 5f; // Same as lowTwistLimit
        highTwistLimit.bounciness = 0; // Same as lowTwistLimit
        highTwistLimit.contactDistance = 0; // Same as lowTwistLimit
        this.characterJoint.highTwistLimit = highTwistLimit;

        // Defines the spring force applied when the soft Swing limit is exceeded.
        SoftJointLimitSpring swingLimitSpring = this.characterJoint.swingLimitSpring;
        swingLimitSpring.spring = 0; // Same as twistLimitSpring
        swingLimitSpring.damper = 0; // Same as twistLimitSpring
        this.characterJoint.swingLimitSpring = swingLimitSpring;

        // Swing 1 limit defines the angle cone around the the Swing1 axis. 
        // This is defined as a local Space rotation around the Swing 1 axis. 
        // This limit rotates around both Swing 1 and Swing 2 axes. 
        // OBS: Limited up to 180 degrees.
        SoftJointLimit swing1Limit = this.characterJoint.swing1Limit;
        swing1Limit.limit = 30f; // Describes the permitted rotation from the inital position of the joint
        swing1Limit.bounciness = 0; // Same as lowTwistLimit
        swing1Limit.contactDistance = 0; // Same as lowTwistLimit
        this.characterJoint.swing1Limit = swing1Limit;

        // Swing 2 limit defines the angle cone around the the Swing2 axis defined. 
        // This is defined as a local Space rotation around the Swing 2 axis.
        // This limit rotates around both Swing 1 and Swing 2 axes. 
        // OBS: Limited up to 180 degrees.
        SoftJointLimit swing2Limit = this.characterJoint.swing2Limit;
        swing2Limit.limit = 0f; // Describes the permitted rotation from the inital position of the joint
        swing2Limit.bounciness = 0; // Same as lowTwistLimit
        swing2Limit.contactDistance = 0; // Same as lowTwistLimit
        this.characterJoint.swing2Limit = swing2Limit;

        // Projection can be used to reduce joint error. When the joint falls outside the specified Projection Distance and Projection Angle, 
        // it is ‘snapped’ back into joint contraints instead of being iterated with the Solver Iteration Count.
        // With projection enabled, the joint will “snap” back into its constrained position. When disabled, the joint will be un-constrained and begin to separate.
        this.characterJoint.enableProjection = false;
        this.characterJoint.projectionDistance = 0.1f; // Configures how far the joint’s configuration will be allowed to stray from its constrained position before it is moved back into alignment.
        this.characterJoint.projectionAngle = 180f; // Configures how far the joint’s relative rotation will be allowed to stray from its constrained position with respect to the angular constraints before it is moved back into alignment.

        // The maximum force that can be applied to the joint without causing it to break. 
        // If infinity, it is not set.
        this.characterJoint.breakForce = Mathf.Infinity;
        // The maximum torque that can be applied to the joint along the twist axis before it breaks. 
        // The maximum torque that can be applied to the joint around the swing axes before it will break. 
        // If infinity, it is not set.
        this.characterJoint.breakTorque = Mathf.Infinity;
        // Toggles collision between the two rigidbodies. 
        // When the iterations are handled, the physics system will attempt to keep the bodies from penetrating.
        this.characterJoint.enableCollision = true;
        // Specifies whether or not the joint should be preprocessed.
        this.characterJoint.enablePreprocessing = true;
    }

    void OnEnable() {
        PerformConnection();
    }

    void OnDisable() {
        Destroy(this.characterJoint);
    }
}
