// Starts s3rver (npm) for tests/Plugins on 127.0.0.1 with one bucket, and adds what AWS S3 answers and
// s3rver 3.7 does not, which the S3 vault protocol (020) and the PowerTools VaultClient (015) rely on:
// the x-amz-request-id header on every response, ListParts (GET ?uploadId) and AbortMultipartUpload
// (DELETE ?uploadId). These two added calls do not check the request signature.
// usage: node s3rver-local.js <port> <directory> <bucket>
'use strict';

const crypto = require('crypto');
const fs = require('fs');
const path = require('path');
const S3rver = require('s3rver');

const [port, directory, bucket] = process.argv.slice(2);

function xml(text) {
  return String(text).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
}

function s3Extras(store) {
  return async (ctx, next) => {
    ctx.set('x-amz-request-id', crypto.randomBytes(8).toString('hex').toUpperCase());
    const match = /^\/([^/]+)\/(.+)$/.exec(ctx.path);
    const uploadId = ctx.query.uploadId;
    if (!match || !uploadId || (ctx.method !== 'GET' && ctx.method !== 'DELETE')) {
      return next();
    }
    const [, bucketName, key] = match.map(decodeURIComponent);
    const uploadDir = path.join(store.getResourcePath(bucketName, undefined, 'uploads'), uploadId);
    if (!fs.existsSync(uploadDir)) {
      ctx.status = 404;
      ctx.type = 'application/xml';
      ctx.body = '<?xml version="1.0" encoding="UTF-8"?>\n<Error><Code>NoSuchUpload</Code>'
        + '<Message>The specified upload does not exist.</Message></Error>';
      return;
    }
    if (ctx.method === 'DELETE') {
      fs.rmSync(uploadDir, { recursive: true, force: true });
      ctx.status = 204;
      return;
    }
    const parts = fs.readdirSync(uploadDir).filter(name => /^\d+$/.test(name))
      .map(Number).sort((a, b) => a - b).map(number => {
        const file = path.join(uploadDir, String(number));
        const md5 = crypto.createHash('md5').update(fs.readFileSync(file)).digest('hex');
        const stat = fs.statSync(file);
        return `<Part><PartNumber>${number}</PartNumber><LastModified>${stat.mtime.toISOString()}</LastModified>`
          + `<ETag>"${md5}"</ETag><Size>${stat.size}</Size></Part>`;
      });
    ctx.type = 'application/xml';
    ctx.body = '<?xml version="1.0" encoding="UTF-8"?>\n'
      + '<ListPartsResult xmlns="http://s3.amazonaws.com/doc/2006-03-01/">'
      + `<Bucket>${xml(bucketName)}</Bucket><Key>${xml(key)}</Key><UploadId>${xml(uploadId)}</UploadId>`
      + `<PartNumberMarker>0</PartNumberMarker><MaxParts>10000</MaxParts><IsTruncated>false</IsTruncated>`
      + parts.join('') + '</ListPartsResult>';
  };
}

const server = new S3rver({
  address: '127.0.0.1',
  port: Number(port),
  directory,
  silent: true,
  configureBuckets: [{ name: bucket }],
});
// Before s3rver's router, which is the last middleware.
server.middleware.splice(server.middleware.length - 1, 0, s3Extras(server.store));
server.run().then(
  address => console.log(`s3rver listening on ${address.address}:${address.port}`),
  err => { console.error(err); process.exit(1); });
