/*
 * Batch entry of prize type, drawn from the prize object pool; selection uses the base behaviour
 * unchanged.
 */
using UnityEngine;


    [System.Serializable]
    public class PrizeBatchObject : BatchObject
    {
        public PrizeBatchObject()
        {
            this.type = BatchObject.BatchType.Prize;
            objectPoolKey = "PrizeObject";
        }

        public override void OnSelect(GameObject batchObject)
        {
            base.OnSelect(batchObject);
        }
    }
