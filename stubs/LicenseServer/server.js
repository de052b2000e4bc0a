#!/usr/bin/env node
// Stand-in for the maker's licence server: listens on localhost at the port given, prints each request it
// gets, and refuses every one with 403 Forbidden. It never hands out a licence.
'use strict';
var http = require('http');

var port = parseInt(process.argv[2], 10);
http.createServer(function (request, response) {
  console.log(request.method + ' ' + request.url);
  response.writeHead(403, { 'Content-Type': 'text/plain', 'Connection': 'close' });
  response.end('Forbidden');
}).listen(port, '127.0.0.1', function () {
  console.log('licence server stand-in listening on port ' + port);
});
